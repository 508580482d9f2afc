/*
 * Settings for SRR calendar events: the shared base settings plus a schedule type. When non-empty,
 * the schedule type narrows the Graph event filter to events carrying it in the second extended
 * property.
 */
using System.Xml;
using System.Xml.Serialization;

namespace MSATools.XMLData.Settings
{
    /// <summary>
    /// Use for generating SRR calendar events
    /// </summary>
    public class SettingsSRR : SettingsBase
    {
        private string _ScheduleType;

        public SettingsSRR()
        {
            _ScheduleType = "";
        }

        [XmlElement]
        public string ScheduleType
        {
            get { return _ScheduleType; }
            set { _ScheduleType = value; }
        }

        /// <summary>
        /// Extends the base date-range and entry-type filter. An empty schedule type adds nothing,
        /// so the filter then matches regardless of that property.
        /// </summary>
        public override string GetFilterString()
        {
            string strFilter = base.GetFilterString();

            // Add Property 2 if schedule-type has been used.
            if (_ScheduleType != "")
            {
                string strFilter2 = FormatFilterProperty(Property_GarriRia2, _ScheduleType);
                strFilter += " and " + strFilter2;
            }

            return strFilter;
        }
    }
}
