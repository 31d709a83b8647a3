namespace TORBEVIA.Media 
{        
    /// <summary>
    /// Mutable struct: copies are independent, so edit the stored instance, not a copy.
    /// </summary>
    public struct TimeCodeParts 
    {
        /// <summary>
        /// Часы
        /// </summary>
        public uint hors;
        
        /// <summary>
        /// Минуты
        /// </summary>
        public uint mins;
        
        /// <summary>
        /// Секунды
        /// </summary>
        public uint secs;
        
        /// <summary>
        /// Кадры
        /// </summary>
        public uint frms;
        
        /// <summary>
        /// Drop флаг
        /// </summary>
        public bool drop;    
    }
    
}
