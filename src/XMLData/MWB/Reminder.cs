/*
 * Reminder setting stored as one XML element: the lead time in minutes is an attribute and the on
 * or off flag is the element text. It defaults to off with zero minutes.
 */
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    public class Reminder
    {
        private int _ReminderMinutes;
        private bool _SetReminder;

        [XmlAttribute]
        public int ReminderMinutes
        {
            get
            {
                return _ReminderMinutes;
            }
            set
            {
                _ReminderMinutes = value;
            }
        }
        /// <summary>
        /// XmlText makes the flag the inner text of the element. For example, a 15-minute reminder
        /// that is on is written as ReminderMinutes="15" with the text true.
        /// </summary>
        [XmlText]
        public bool SetReminder
        {
            get
            {
                return _SetReminder;
            }
            set
            {
                _SetReminder = value;
            }
        }
        public Reminder()
        {
            _SetReminder = false;
            _ReminderMinutes = 0;
        }
    }
}
