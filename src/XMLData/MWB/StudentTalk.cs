/*
 * A single student assignment with no behaviour of its own. Type, Student, Householder and Time
 * are written as child elements, while LessonReference and StudyPoint are attributes. The
 * constructor sets every string to empty and every number to zero. This matters because
 * XmlSerializer leaves out null strings, while an empty string still produces its element or
 * attribute.
 */
using System;
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    public class StudentTalk
    {
        private string _Type;
        private string _Student;
        private string _Householder;  
        private int _Time;
        private string _LessonReference;
        private int _StudyPoint;

        public string Type
        {
            get
            {
                return _Type;
            }
            set
            {
                _Type = value;
            }
        }
        public string Student
        {
            get
            {
                return _Student;
            }
            set
            {
                _Student = value;
            }
        }
        public string Householder
        {
            get
            {
                return _Householder;
            }
            set
            {
                _Householder = value;
            }
        }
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
        [XmlAttribute]
        public string LessonReference
        {
            get
            {
                return _LessonReference;
            }
            set
            {
                _LessonReference = value;
            }
        }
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
        /// <summary>
        /// With these defaults, a fresh instance serializes with every element and attribute
        /// present, showing empty text and zeros.
        /// </summary>
        public StudentTalk()
        {
            _Type = "";
            _Student = "";
            _Householder = "";
            _Time = 0;
            _StudyPoint = 0;
            _LessonReference = "";  
        }
    }
}
