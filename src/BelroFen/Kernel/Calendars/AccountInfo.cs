/*
 * Holds an account ID and password for XML serialization, storing only the encrypted password; the
 * Password property encrypts on set and decrypts on get through Register with Register.PassKey.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

namespace BelroFen.Kernel.Calendars
{
    [Serializable]
    public class AccountInfo
    {
        [XmlElement]
        public string AccountID;
        [XmlElement]
        public string PasswordEncrypted;
        /// <summary>
        /// XmlIgnore keeps the plain password out of serialized XML.
        /// </summary>
        [XmlIgnore]
        public string Password
        {
            get
            {
                return Register.Decrypt(PasswordEncrypted, Register.PassKey);
            }
            set
            {
                PasswordEncrypted = Register.Encrypt(value, Register.PassKey);
            }
        }

        public AccountInfo()
        {}
        public AccountInfo(string account, string pass)
        {
            AccountID = account;
            Password = pass;
        }
    }
}
