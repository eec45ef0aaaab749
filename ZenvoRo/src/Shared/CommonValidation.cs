using System;
using System.Text;

namespace ZenvoRo.Shared
{
    public class CommonValidation
    {
        static readonly CommonValidation m_instance = new CommonValidation();

        public static CommonValidation Instance
        {
            get { return m_instance; }
        }

        private CommonValidation() { }

        /// <summary>
        /// Base64 of the text's UTF-8 bytes, e.g. "p@ss" gives "cEBzcw=="; null gives "".
        /// </summary>
        public string ConverToBase64(string value)
        {
            if (value == null)
                return string.Empty;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }
    }
}
