/*
 * Holds a block-type bit mask read from the "LoudnessControl" node of the shared settings. Callers
 * test bits against it with IsBlockChecked. LoadFrom ignores the container it is given and rereads
 * the shared settings instead.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using D3API.Common.ValueContainer;
using Solrovan;
using static Solrovan.SolrovanEnvironment;
using Solrovan.Sys;

namespace LoudnessComponent.TaskScheduler
{
    [System.ComponentModel.Editor(typeof(LoudnessControlOfThePast), typeof(System.Windows.Forms.UserControl))]
    public class LoudnessBlockControlArgs : ICloneable, IVCSerializable, IVCDeserializable
    {
        private int _blockType;

        /// <summary>
        /// True only if every bit of block_type is set: with _blockType 5 (binary 101), 1 and 5
        /// pass but 2 and 3 fail. A block_type of 0 always passes.
        /// </summary>
        public bool IsBlockChecked(int block_type)
        {
            return (_blockType & block_type) == block_type;
        }

        public object Clone()
        {
            // The only field is an int, so the clone's mask is independent of this one.
            return this.MemberwiseClone();
        }

        public void SaveTo(IValueContainer dst, ISerializeOptions options)
        {
        }

        public void LoadFrom(IValueContainer src)
        {
            this.LoadParams();
        }

        public void LoadParams()
        {
            var conf = SolrovanEnvironment.ConfigurationImpl.GetSharedSettings();
            var sharedSettings = conf.GetSharedSettings();
            var RootVC = sharedSettings.FindNode("LoudnessControl");
            _blockType = VCLoader.Load(RootVC, "BlockType", 1);
        }
    }
}
