/*
 * Holds one classroom's part of a meeting week for XML serialization. It carries the Bible reading
 * text, its lesson reference, a study point number and the student talks given in that room.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    public class Class
    {
        private string _BibleReading, _BibleReadingLessonReference;
        private int _BibleReadingStudyPoint;
        private List<StudentTalk> _StudentTalks;

        /// <summary>
        /// Strings start empty and the list starts allocated, so values missing from the XML leave
        /// these defaults rather than null.
        /// </summary>
        public Class()
        {
            _BibleReading = "";
            _BibleReadingLessonReference = "";
            _BibleReadingStudyPoint = 0;
            _StudentTalks = new List<StudentTalk>();
        }

        // If set, this property contains the bible reading subject matter.
        public string BibleReading
        {
            get { return _BibleReading; }
            set { _BibleReading = value; }
        }

        // If set, this property contains the bible reading scriptural reference.
        public string BibleReadingLessonReference
        {
            get { return _BibleReadingLessonReference; }
            set { _BibleReadingLessonReference = value; }
        }

        /// <summary>
        /// Zero is the default and stays in place when the XML gives no value.
        /// </summary>
        public int BibleReadingStudyPoint
        {
            get { return _BibleReadingStudyPoint; }
            set { _BibleReadingStudyPoint = value; }
        }

        /// <summary>
        /// Each talk is written as a repeated StudentTalk element directly inside the class
        /// element, with no wrapping list element.
        /// </summary>
        [XmlElement(ElementName = "StudentTalk")]
        public List<StudentTalk> StudentTalks
        {
            get { return _StudentTalks; }
            set { _StudentTalks = value; }
        }
    }
}
