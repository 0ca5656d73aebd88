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
        /// XmlSerializer uses field names as element names, so renaming any of these fields breaks
        /// reading previously saved files.
        /// </summary>
        public bool LoginSystemEnabled;

        /// <summary>
        /// DefaultUserID has no parameter in either long constructor and can be set only through
        /// the field.
        /// </summary>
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

        /// <summary>
        /// XmlSerializer requires a public parameterless constructor, so keep this one even if
        /// nothing else calls it.
        /// </summary>
        public LoginSystemInf()
        {

        }

        public LoginSystemInf(NoahSystemCS_SharedLib.Noah4LoginSystemInf n4lsi)
        {
        }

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
        }

        /// <summary>
        /// Identical to the overload above, except that it takes no saveData argument.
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
        {
        }
    }
}
