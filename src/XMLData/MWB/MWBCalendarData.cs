/*
 * Root of the XML document, holding the schedule settings and the list of weeks. The constructor
 * gives both non-null empty defaults.
 */
using MSATools.XMLData.Settings;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    [XmlRoot(Namespace = "http://www.schedule-tools.example/msa-outlook-mwb")]
    public class MWBCalendarData
    {
        private SettingsMWB _SettingsMWB;
        private List<EventWeek> _Weeks;

        [XmlElement(ElementName = "Settings")]
        public SettingsMWB SettingsMWB
        {
            get { return _SettingsMWB; }
            set { _SettingsMWB = value; }
        }

        /// <summary>
        /// XmlElement on a list writes each week as a repeated "Week" element directly under the
        /// root, with no wrapper element.
        /// </summary>
        [XmlElement(ElementName = "Week")]
        public List<EventWeek> Weeks
        {
            get { return _Weeks; }
            set { _Weeks = value; }
        }

        public MWBCalendarData()
        {
            _SettingsMWB = new SettingsMWB();
            _Weeks = new List<EventWeek>();
        }
    }
}
