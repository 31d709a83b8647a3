using System.IO;
using System.Runtime.Serialization;
using TORBEVIA.Schedule.Types;
using Xunit;

namespace Schedule.Tests
{
    public class UserAttributeTests
    {
        [Fact]
        public void CustomType_GoesThroughTheDataContractSerializer_AndBack()
        {
            var serializer = new DataContractSerializer(typeof(UserAttributeCustomType));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, UserAttributeCustomType.TVTYPE_CUSTOM_BOOL);
                stream.Position = 0;
                Assert.Equal(UserAttributeCustomType.TVTYPE_CUSTOM_BOOL, serializer.ReadObject(stream));
            }
        }
    }
}
