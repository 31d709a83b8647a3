/*
 * A plain data holder for a module's id, name, address and address type, exposed through
 * IModuleAddress.
 */
namespace Solrovan.ManCamSystem.Objects
{
    public class ModuleAddress : IModuleAddress
    {
        int id = 0;
        string moduleName;
        string address;
        ModuleAddressType addressType;

        /// <summary>
        /// addressType is left at its enum default.
        /// </summary>
        public ModuleAddress()
        {
            id = 0;
            moduleName = string.Empty;
            address = string.Empty;
        }
        
        /// <summary>
        /// Unlike the parameterless constructor, this leaves address null rather than empty, and
        /// addressType at its enum default.
        /// </summary>
        public ModuleAddress(int id, string moduleName)
        {
            Id = id;
            ModuleName = moduleName;
        }

        /// <summary>
        /// Sets addressType through the field; the other values go through their properties.
        /// </summary>
        public ModuleAddress(int id, string moduleName, string address, ModuleAddressType addrType)
        {
            Id = id;
            ModuleName = moduleName;
            Address = address;
            this.addressType = addrType;
        }
        #region IModuleAddress implements
        public int Id
        {
            get 
            { 
                return id; 
            }
            set 
            { 
                id = value; 
            }
        }

        public string ModuleName
        {
            get
            {
                return moduleName; 
            }
            set
            {
                moduleName = value; 
            }
        }

        public string Address
        {
            get 
            {
                return address;
            }
            set 
            {
                this.address = value; 
            }
        }

        public ModuleAddressType AddressType
        {
            get
            {
                return addressType;
            }
            set
            {
                addressType = value;
            }
        }
        #endregion
    }
}
