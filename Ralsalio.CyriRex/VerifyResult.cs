using System;


using System.Runtime.InteropServices;


namespace Ralsalio.CyriRex
{
    /// <summary>
    /// Verification result of the fingerprint.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IVerifyResult))]
    [Guid("F5A276F5-6337-4fc9-9FDB-2889EA52D25F")]
    public class VerifyResult:EnrollmentResult, IVerifyResult
    {
        #region members
        /// <summary>
        /// Stays 0 until a device sets it, and 0 cannot be told apart from a real score of zero.
        /// </summary>
        private int m_AuthenticationScore;
        #endregion members

        /// <summary>
        /// The authentication score out of the verification
        /// </summary>
        public int AuthenticationScore { 
            get { return m_AuthenticationScore; }  
            set { m_AuthenticationScore = value; } 
        }
    }
}
