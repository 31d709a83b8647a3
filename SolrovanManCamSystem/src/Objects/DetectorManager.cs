/*
 * Holds the list of detectors and stores it in a value container under a DetectorList node, with a
 * DetectorsCount key and one Detector_i child per entry. Load appends DeviceDetector objects
 * rebuilt from Id, Name, DetectorId and DetectorType, and Save writes those same four values back.
 * Other DeviceDetector settings are not part of this layout. Callers reach the live list through
 * Detectors, so changes made through it show up here.
 */
using System;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects
{
    public class DetectorManager
    {
        #region Private Fields

        private readonly string rootNodeName = "DetectorList";

        private readonly string detectorNodeName = "Detector";

        private List<ICustomItem> detectorsList = new List<ICustomItem>();

        #endregion

        #region Constructors

        public DetectorManager()
        {
            
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the internal list itself, not a copy.
        /// </summary>
        public List<ICustomItem> Detectors
        {
            get 
            {
                return detectorsList;
            }
        }

        /// <summary>
        /// A new list is built on every read, in list order.
        /// </summary>
        public List<string> DetectorNameList
        {
            get
            {
                List<string> list = new List<string>();
                foreach (var item in detectorsList)
                {
                    list.Add(item.Name);
                }

                return list;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// There is no duplicate check, so the same detector can be added twice.
        /// </summary>
        public void AddDetector(ICustomItem detector)
        {
            detectorsList.Add(detector);
        }

        public void UpdateDetector(ICustomItem detector)
        {
            ICustomItem find = detectorsList.Find(item => item == detector);
            if (find == null)
            {
                return;
            }

            find = detector;
        }

        /// <summary>
        /// List.Remove uses Equals, so for a DeviceDetector the first entry with the same Id is
        /// removed, even when it is a different instance.
        /// </summary>
        public void RemoveDetector(ICustomItem detector)
        {
            detectorsList.Remove(detector);
        }

        /// <summary>
        /// Matches on DetectorId, not on Id, and returns null when nothing matches.
        /// </summary>
        public ICustomItem Find(string detectorId)
        {
            return detectorsList.Find(
                delegate(ICustomItem item)
                {
                    DeviceDetector detector = item as DeviceDetector;
                    return detector.DetectorId == detectorId;
                });
        }

        public void Load(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }
            
            // Convert.ToInt32 turns a missing (null) count into 0, so an empty container loads
            // nothing. Keys have the form DetectorList\Detector_0\Name.
            int count = Convert.ToInt32(container.GetValue(string.Format("{0}\\DetectorsCount", rootNodeName)));
            // Entries are appended to whatever the list already holds; nothing is cleared first.
            for (int i = 0; i < count; i++)
            {
                string nodeName = string.Format("{0}_{1}", detectorNodeName, i);

                // The constructor gives a fresh Id, which the stored Id then overwrites.
                DeviceDetector detector = new DeviceDetector();
                detector.Id = Convert.ToString(container.GetValue(string.Format("{0}\\{1}\\Id", rootNodeName, nodeName)));
                detector.Name = Convert.ToString(container.GetValue(string.Format("{0}\\{1}\\Name", rootNodeName, nodeName)));
                detector.DetectorId = Convert.ToString(container.GetValue(string.Format("{0}\\{1}\\DetectorId", rootNodeName, nodeName)));
                detector.DetectorType = (DetectorType)Convert.ToInt32(container.GetValue(string.Format("{0}\\{1}\\DetectorType", rootNodeName, nodeName)));
                
                AddDetector(detector);
            }
        }

        public void Save(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }

            container.SetValue(string.Format("{0}\\DetectorsCount", rootNodeName), detectorsList.Count);

            for (int i = 0; i < detectorsList.Count; i++)
            {
                // Every list entry must be a DeviceDetector; for any other ICustomItem the cast
                // throws InvalidCastException.
                DeviceDetector detector = (DeviceDetector)detectorsList[i];
                // Children are numbered by list position, which matches the indices Load reads
                // back.
                string nodeName = string.Format("{0}_{1}", detectorNodeName, i);

                container.SetValue(string.Format("{0}\\{1}\\Id", rootNodeName, nodeName), detector.Id.ToString());
                container.SetValue(string.Format("{0}\\{1}\\Name", rootNodeName, nodeName), detector.Name);
                container.SetValue(string.Format("{0}\\{1}\\DetectorId", rootNodeName, nodeName), detector.DetectorId);
                container.SetValue(string.Format("{0}\\{1}\\DetectorType", rootNodeName, nodeName), (int)detector.DetectorType);

            }
        }


        #endregion
    }
}
