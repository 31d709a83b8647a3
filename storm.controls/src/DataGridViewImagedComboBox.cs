/*
 * Combo box column that installs DataGridViewImagedComboBoxCell as its cell template and exposes a
 * replaceable list of ImageViewPair entries.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace storm.controls
{
    public class DataGridViewImagedComboBox: DataGridViewComboBoxColumn 
    {
        private List<ImageViewPair> imagePairs = new List<ImageViewPair>(); 
        public DataGridViewImagedComboBox()
        {
            CellTemplate = new DataGridViewImagedComboBoxCell();
        }

        public List<ImageViewPair> ImagePairs
        {
            get { return imagePairs; }
            set { imagePairs = value; }
        }
    }
}
