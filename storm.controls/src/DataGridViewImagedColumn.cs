/*
 * Holds the id-to-image pairs and the column that supplies them to DataGridViewImagedCell.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Solrovan;
using System.Drawing;

namespace storm.controls
{
    [Serializable]
    public class ImageViewPair:System.Runtime.Serialization.ISerializable
    {
        private int imageId;
        private Image image;

        public ImageViewPair()
        {
        }

        public ImageViewPair(int imageId, Image image)
        {
            this.imageId = imageId;
            this.image = image;
        }


        public int ImageId
        {
            get { return imageId; }
            set { imageId = value; }
        }
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        protected ImageViewPair(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            imageId = info.GetInt32("imageId");
            image = (Image)info.GetValue("image", typeof(Image));
        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("imageId",imageId);
            info.AddValue("image",image);
        }
    }

    /// <summary>
    /// Read-only column whose cells draw an image picked by id next to their text.
    /// </summary>
    public class DataGridViewImagedColumn : DataGridViewColumn
    {
        private string imagePairIdDataSource = null;
        private List<ImageViewPair> imagePairs = new List<ImageViewPair>();
        public DataGridViewImagedColumn()
        {
            CellTemplate = new DataGridViewImagedCell();
            ReadOnly = true;
        }

        public List<ImageViewPair> ImagePairs
        {
            get { return imagePairs; }
            set { imagePairs = value; }
        }

        /// <summary>
        /// Name of the row cell holding the image id. While it is null, cells paint as plain text.
        /// </summary>
        public string ImageIdDataSource
        {
            get { return imagePairIdDataSource; }
            set { imagePairIdDataSource = value; }
        }
    }
}
