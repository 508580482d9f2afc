/*
 * Holds the list of calendars as name and id pairs, serialized under a CalendarInfo root element
 * in a fixed XML namespace. The constructor starts the list empty. AddCalendarEntry wraps each
 * name and id in a new CalendarEntry and appends it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MSATools.XMLData.CalendarData
{
    [XmlRoot("CalendarInfo", Namespace = "http://www.schedule-tools.example/msa-outlook")]
    public class CalendarInfo
    {
        private List<CalendarEntry> _ListCalendars;

        public List<CalendarEntry> ListCalendars
        {
            get
            {
                return _ListCalendars;
            }
            set
            {
                _ListCalendars = value;
            }
        }

        public CalendarInfo()
        {
            _ListCalendars = new List<CalendarEntry>();
        }

        /// <summary>
        /// Appends in call order and does not check for an existing entry with the same name or id,
        /// so repeated calls produce duplicate entries.
        /// </summary>
        public void AddCalendarEntry(string strName, string strID)
        {
            _ListCalendars.Add(
                new CalendarEntry
                {
                    Name = strName,
                    Id = strID
                }
            );
        }
    }
    public class CalendarEntry
    {
        private string _Name;
        private string _Id;

        public string Name
        {
            get 
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
            }
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. Name and Id stay null until
        /// they are set or read from XML.
        /// </summary>
        public CalendarEntry()
        {
           
        }
    }
}
