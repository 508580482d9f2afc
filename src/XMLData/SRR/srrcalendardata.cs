/*
 * Root object of the SRR calendar XML, under a fixed XML namespace. The settings are held under a
 * Settings element and the meetings as Meeting items inside a Meetings element.
 */
using MSATools.XMLData.Settings;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MSATools.XMLData.SRR
{
    [XmlRoot(Namespace = "http://www.scheduletools.example/msa-outlook-srr")]
    public class SRRCalendarData
    {
        private SettingsSRR _SettingsSRR;
        private List<EventMeeting> _Meetings;

        public SRRCalendarData()
        {
            _SettingsSRR = new SettingsSRR();
            _Meetings= new List<EventMeeting>();
        }

        [XmlElement(ElementName = "Settings")]

        public SettingsSRR SettingsSRR
        {
            get { return _SettingsSRR; }
            set { _SettingsSRR = value; }
        }

        /// <summary>
        /// The constructor supplies default settings and an empty list, so a document missing
        /// either part still yields non-null objects.
        /// </summary>
        [XmlArray(ElementName = "Meetings")]
        [XmlArrayItem(ElementName = "Meeting")]
        public List<EventMeeting> Meetings
        {
            get { return _Meetings; }
            set { _Meetings = value; }
        }
    }
}
