/*
 * One Watchtower study part: the conductor, the reader and the theme, each a child element that
 * starts empty. EventWeekendMeeting.GetBodyString writes them as theme, then conductor, then
 * reader, under the Watchtower heading.
 */
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB.WeekendMeeting
{
    public class WatchtowerStudy
    {
        private string _Conductor;
        private string _Reader;
        private string _Theme;

        [XmlElement]
        public string Conductor
        {
            get
            {
                return _Conductor;
            }
            set
            {
                _Conductor = value;
            }
        }
        [XmlElement]
        public string Reader
        {
            get
            {
                return _Reader;
            }
            set
            {
                _Reader = value;
            }
        }
        [XmlElement]
        public string Theme
        {
            get
            {
                return _Theme;
            }
            set
            {
                _Theme = value;
            }
        }

        /// <summary>
        /// Empty defaults make sure that all three body lines receive a string and that every
        /// element is present in the XML.
        /// </summary>
        public WatchtowerStudy()
        {
            _Conductor = "";
            _Reader = "";
            _Theme = "";
        }
    }
}
