/*
 * One teaching item of the midweek meeting. The study point, the description, two video flags and
 * the time are written as attributes, while the theme, the source material and the list of names
 * are child elements. The constructor gives every scalar a default, with the time set to 10. Names
 * is the only member it leaves unset.
 */
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    public class Teaching
    {
        private int _StudyPoint;
        private string _Description;
        /// <summary>
        /// These two booleans are plain stored flags. This class reads neither of them.
        /// </summary>
        private bool _OtherDiscussionVideo;
        private bool _VideoAfterStudentItem;

        private int _Time;
        private string _Theme;
        private string _SourceMaterial;
        private string[] _Names;

        [XmlAttribute]
        public int StudyPoint
        {
            get
            {
                return _StudyPoint;
            }
            set
            {
                _StudyPoint = value;
            }
        }
        [XmlAttribute]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }
        [XmlAttribute]
        public bool OtherDiscussionVideo
        {
            get
            {
                return _OtherDiscussionVideo;
            }
            set
            {
                _OtherDiscussionVideo = value;
            }
        }
        [XmlAttribute]
        public bool VideoAfterStudentItem
        {
            get
            {
                return _VideoAfterStudentItem;
            }
            set
            {
                _VideoAfterStudentItem = value;
            }
        }
        [XmlAttribute]
        public int Time
        {
            get
            {
                return _Time;
            }
            set
            {
                _Time = value;
            }
        }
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
        public string SourceMaterial
        {
            get
            {
                return _SourceMaterial;
            }
            set
            {
                _SourceMaterial = value;
            }
        }
        /// <summary>
        /// XmlArrayItem writes the array as a Names wrapper that holds one Name element per entry.
        /// Because the constructor never assigns _Names, a new instance has a null array, and
        /// XmlSerializer then omits the Names element entirely.
        /// </summary>
        [XmlArrayItem("Name")]
        public string[] Names
        {
            get
            {
                return _Names;
            }
            set
            {
                _Names = value;
            }
        }
        /// <summary>
        /// Time starts at 10, whereas StudentTalk starts at 0. The strings start empty rather than
        /// null.
        /// </summary>
        public Teaching()
        {
            _OtherDiscussionVideo = false;
            _VideoAfterStudentItem = false;
            _StudyPoint = 0;
            _Description = "";
            _Theme = "";
            _SourceMaterial = "";
            _Time = 10;
        }
    }
}
