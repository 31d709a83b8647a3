/*
 * Holds one proxy's login flag, state, last error time and error text as a serializable, cloneable
 * record; the constructor leaves ErrorTime at its default.
 */
using System;
using System.Runtime.Serialization;

namespace TORBEVIA.LORVIRO.Base
{
    [DataContract(Namespace = "http://solrovan.example")]
    public class ObbeVexStateEx : ICloneable
    {
        [DataMember]
        public bool IsLogin;

        [DataMember]
        public ObbeVexState State;

        [DataMember]
        public DateTime ErrorTime;

        [DataMember]
        public string ErrorText;

        public ObbeVexStateEx(bool isLogin, ObbeVexState state, string errorText)
        {
            IsLogin = isLogin;
            State = state;
            ErrorText = errorText;
        }

        /// <summary>
        /// Shallow copy, but every field is a value type or an immutable string, so the copy is
        /// independent.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
