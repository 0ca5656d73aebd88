/*
 * Implements IBSCallBack with fixed answers and no I/O, ignoring every argument: Login always
 * succeeds as user 0, SetPatientIDByInfo always succeeds with -1, and GetPatientIDsByInfo always
 * succeeds with a one-element array holding 1.
 */
using System.Windows;
using System.Windows.Markup;

using log4net;
using Himsa.Noah.BusinessAPI;

using NoahESDataMigrator;
using System.Windows.Threading;

using System.Net.NetworkInformation;

namespace NoahESDataMigratorGUI.ViewModels
{
    /// <summary>
    /// 業務統合API実行クラスです。
    /// </summary>
    /// 
    public class BSCallback : IBSCallBack
    {

        #region コンストラクタ

        #endregion

        #region IBSCallBackのインスタンスメソッド

        public bool Login(out int UserID)
        {
            UserID = 0;
            return true;
        }

        public bool SetPatientIDByInfo(int[] PatientIDs, out int PatientID)
        {
            PatientID = -1;
            return true;
        }

        public bool GetPatientIDsByInfo(object PatientInfo, out int[] PatientID)
        {
            PatientID = new int[] { 1 };
            return true;
        }
        #endregion
    }
}
