/*
 * Holds the complete set of login-system settings as plain public fields, marked serializable,
 * with no behavior of its own. An instance is filled in one of three ways. The parameterless
 * constructor leaves every field at its default. The copy constructor reads each value from a
 * Noah4LoginSystemInf. The long constructors take the values as arguments, and the shorter
 * overload delegates to the longer one with SaveData fixed at false. A field added here must also
 * be added to each constructor that should set it, since none of them loops over members.
 */
using System;
using System.Xml.Serialization;

namespace NoahESDataMigratorGUI.ViewModels
{
    /// <summary>
    /// This class contains the complete description of the login system for Noah4
    /// </summary>
    [Serializable]
    public class LoginSystemInf
    {
        /// <summary>
        /// Fields carry no validation: counts and periods such as the bad-attempt limit and the
        /// expiry are stored as given, including zero or negative values.
        /// </summary>
        public bool LoginSystemEnabled;

        /// <summary>
        /// DefaultUserID has no parameter in either long constructor and can be set only through
        /// the field or copied from a Noah4LoginSystemInf.
        /// </summary>
        public int DefaultUserID;
        public int LockAccountAfterBadAtempts;
        public bool PasswordNeverExpires;
        public int PasswordExpiresAfter;
        public bool ForcePasswordChange;
        public bool PasswordReminder;
        public bool ForceStrongPassword;

        /// <summary>
        /// The three login-method flags are independent booleans; nothing here stops more than one
        /// of them, or none, from being true.
        /// </summary>
        public bool UseNoahLogin;
        public bool UseActiveDirectory;
        public bool UseOpenID;

        /// <summary>
        /// The OpenID strings are only stored here; they are null after the parameterless
        /// constructor until something assigns them.
        /// </summary>
        public string OpenIDClientId;
        public string OpenIDResource;
        public string OpenIDAuthority;
        public string OpenIDRedirectUrl;

        /// <summary>
        /// Role or group names for the three access levels, copied by reference like the other
        /// strings.
        /// </summary>
        public string RoleOrGroupAdministrator;
        public string RoleOrGroupLevel1User;
        public string RoleOrGroupLevel2User;
        public bool AllowCreateUserAtLogon;

        /// <summary>
        /// The export requirements are two separate flags, and every constructor copies or assigns
        /// both.
        /// </summary>
        public bool RequireExportPassword;
        public bool RequireExportNote;

        public bool SaveData;

        /// <summary>
        /// Leaves all fields at their defaults: false for flags, 0 for numbers and null for
        /// strings. This is the state a serializer starts from before it assigns public fields.
        /// </summary>
        public LoginSystemInf()
        {

        }

        /// <summary>
        /// Copies all twenty-two values field by field, DefaultUserID included. A null n4lsi throws
        /// NullReferenceException on the first read, before any field is set.
        /// </summary>
        public LoginSystemInf(NoahSystemCS_SharedLib.Noah4LoginSystemInf n4lsi)
        {
            LoginSystemEnabled = n4lsi.LoginSystemEnabled;
            DefaultUserID = n4lsi.DefaultUserID;
            LockAccountAfterBadAtempts = n4lsi.LockAccountAfterBadAtempts;
            PasswordNeverExpires = n4lsi.PasswordNeverExpires;
            PasswordExpiresAfter = n4lsi.PasswordExpiresAfter;
            ForcePasswordChange = n4lsi.ForcePasswordChange;
            PasswordReminder = n4lsi.PasswordReminder;
            ForceStrongPassword = n4lsi.ForceStrongPassword;
            UseNoahLogin = n4lsi.UseNoahLogin;
            UseActiveDirectory = n4lsi.UseActiveDirectory;
            UseOpenID = n4lsi.UseOpenID;
            OpenIDClientId = n4lsi.OpenIDClientId;
            OpenIDResource = n4lsi.OpenIDResource;
            OpenIDAuthority = n4lsi.OpenIDAuthority;
            OpenIDRedirectUrl = n4lsi.OpenIDRedirectUrl;
            RoleOrGroupAdministrator = n4lsi.RoleOrGroupAdministrator;
            RoleOrGroupLevel1User = n4lsi.RoleOrGroupLevel1User;
            RoleOrGroupLevel2User = n4lsi.RoleOrGroupLevel2User;
            AllowCreateUserAtLogon = n4lsi.AllowCreateUserAtLogon;
            RequireExportPassword = n4lsi.RequireExportPassword;
            RequireExportNote = n4lsi.RequireExportNote;
            SaveData = n4lsi.SaveData;
        }

        /// <summary>
        /// Assigns each of the twenty-one arguments to the field of the same name, in order. The
        /// shorter overload also runs this body, so a change here affects both.
        /// </summary>
        public LoginSystemInf(
            bool loginSystemEnabled,
            int lockAccountAfterBadAtempts,
            bool passwordNeverExpires,
            int passwordExpiresAfter,
            bool forcePasswordChange,
            bool passwordReminder,
            bool forceStrongPassword,
            bool useNoahLogin,
            bool useActiveDirectory,
            bool useOpenID,
            string openIDClientId,
            string openIDResource,
            string openIDAuthority,
            string openIDRedirectUrl,
            string roleOrGroupAdministrator,
            string roleOrGroupLevel1User,
            string roleOrGroupLevel2User,
            bool allowCreateUserAtLogon,
            bool requireExportPassword,
            bool requireExportNote,
            bool saveData)
        {
            LoginSystemEnabled = loginSystemEnabled;
            LockAccountAfterBadAtempts = lockAccountAfterBadAtempts;
            PasswordNeverExpires = passwordNeverExpires;
            PasswordExpiresAfter = passwordExpiresAfter;
            ForcePasswordChange = forcePasswordChange;
            PasswordReminder = passwordReminder;
            ForceStrongPassword = forceStrongPassword;
            UseNoahLogin = useNoahLogin;
            UseActiveDirectory = useActiveDirectory;
            UseOpenID = useOpenID;
            OpenIDClientId = openIDClientId;
            OpenIDResource = openIDResource;
            OpenIDAuthority = openIDAuthority;
            OpenIDRedirectUrl = openIDRedirectUrl;
            RoleOrGroupAdministrator = roleOrGroupAdministrator;
            RoleOrGroupLevel1User = roleOrGroupLevel1User;
            RoleOrGroupLevel2User = roleOrGroupLevel2User;
            AllowCreateUserAtLogon = allowCreateUserAtLogon;
            RequireExportPassword = requireExportPassword;
            RequireExportNote = requireExportNote;
            SaveData = saveData;
        }

        /// <summary>
        /// Identical to the overload above, except that it takes no saveData argument and leaves
        /// SaveData at its default, false.
        /// </summary>
        public LoginSystemInf(
            bool loginSystemEnabled,
            int lockAccountAfterBadAtempts,
            bool passwordNeverExpires,
            int passwordExpiresAfter,
            bool forcePasswordChange,
            bool passwordReminder,
            bool forceStrongPassword,
            bool useNoahLogin,
            bool useActiveDirectory,
            bool useOpenID,
            string openIDClientId,
            string openIDResource,
            string openIDAuthority,
            string openIDRedirectUrl,
            string roleOrGroupAdministrator,
            string roleOrGroupLevel1User,
            string roleOrGroupLevel2User,
            bool allowCreateUserAtLogon,
            bool requireExportPassword,
            bool requireExportNote)
            : this(loginSystemEnabled, lockAccountAfterBadAtempts, passwordNeverExpires, passwordExpiresAfter, forcePasswordChange, passwordReminder, forceStrongPassword,
                   useNoahLogin, useActiveDirectory, useOpenID, openIDClientId, openIDResource, openIDAuthority, openIDRedirectUrl,
                   roleOrGroupAdministrator, roleOrGroupLevel1User, roleOrGroupLevel2User, allowCreateUserAtLogon, requireExportPassword, requireExportNote, false)
        {
        }
    }
}
