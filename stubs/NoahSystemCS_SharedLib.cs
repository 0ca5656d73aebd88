// Stand-in for the shared types of the library NoahSystemCS_SharedLib.
using PatientManagerServer;

namespace NoahSystemCS_SharedLib
{
    public class Noah4Patient
    {
        public Noah4Patient(Record record)
        {
            patid = record.ReadValue<int>("patid");
        }

        public int patid { get; }
    }

    public class Noah4Action
    {
        public Noah4Action(Record record)
        {
        }
    }

    /// <summary>
    /// The settings of the login system, as the server reports them.
    /// </summary>
    public class Noah4LoginSystemInf
    {
        public bool LoginSystemEnabled;
        public int DefaultUserID;
        public int LockAccountAfterBadAtempts;
        public bool PasswordNeverExpires;
        public int PasswordExpiresAfter;
        public bool ForcePasswordChange;
        public bool PasswordReminder;
        public bool ForceStrongPassword;
        public bool UseNoahLogin;
        public bool UseActiveDirectory;
        public bool UseOpenID;
        public string OpenIDClientId;
        public string OpenIDResource;
        public string OpenIDAuthority;
        public string OpenIDRedirectUrl;
        public string RoleOrGroupAdministrator;
        public string RoleOrGroupLevel1User;
        public string RoleOrGroupLevel2User;
        public bool AllowCreateUserAtLogon;
        public bool RequireExportPassword;
        public bool RequireExportNote;
        public bool SaveData;
    }
}
