/*
 * Pairs a creature type's description with the creator that makes its instances and with its
 * settings type.
 */
namespace Configurator
{
    using System;
    using System.ComponentModel.Composition;
    class CreatureTypeCreator
    {
        public CreatureTypeInfo Type { get; set; }

        public ICreator Creator { get; set; }

        public Type SettingsType { get; set; }
    }
}
