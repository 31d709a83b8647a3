/*
 * A serializable value type holding proxy configuration. Default means no proxy, automatic
 * settings on, port 0, authentication off, and empty address, login and password.
 */
using System;

namespace D3API.Common
{
    [Serializable]
    public struct ProxySettings
    {
        public bool UsedProxy ;
        public bool AutomaticSettings ;
        public string Address ;
        public int Port ;
        public bool Autentification ;
        public string Login ;
        public string Password ;

        #region Default

        /// <summary>
        /// Each read builds a new struct, so changing a returned value never changes later
        /// defaults.
        /// </summary>
        public static ProxySettings Default
        {
            get
            {
                return new ProxySettings()
                {
                    UsedProxy = false,
                    AutomaticSettings = true,
                    Address = string.Empty,
                    Port = 0,
                    Autentification = false,
                    Login = string.Empty,
                    Password = string.Empty
                };
            }
        }
        #endregion
    }
}
