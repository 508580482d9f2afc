/*
 * One talk: the speaker, the home congregation, the theme and a theme number, each a child element
 * that starts empty. EventWeekendMeeting uses it for the home talk, for each away talk and for the
 * service talk.
 */
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB.WeekendMeeting
{
    public class Discourse
    {
        private string _Speaker;
        private string _Congregation;
        private string _Theme;
        private string _ThemeNumber;

        [XmlElement]
        public string Speaker
        {
            get
            {
                return _Speaker;
            }
            set
            {
                _Speaker = value;
            }
        }
        [XmlElement]
        public string Congregation
        {
            get
            {
                return _Congregation;
            }
            set
            {
                _Congregation = value;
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
        /// Held as a string, not a number. In the away-talk loop, a value other than "" switches
        /// that talk's line to the speaker-with-number template, so the default "" gives the plain
        /// speaker line.
        /// </summary>
        [XmlElement]
        public string ThemeNumber
        {
            get
            {
                return _ThemeNumber;
            }
            set
            {
                _ThemeNumber = value;
            }
        }
        public Discourse()
        {
            _Speaker = "";
            _Congregation = "";
            _Theme = "";
            _ThemeNumber = "";
        }
    }
}
