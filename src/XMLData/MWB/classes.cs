/*
 * Groups the main class and two auxiliary classes of a meeting; all three objects are created up
 * front, and the Count attribute records how many are in use, starting at one.
 */
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    public class Classes
    {
        private int _NumClasses;
        private Class _Main, _Aux1, _Aux2;

        public Classes()
        {
            _NumClasses = 1;

            _Main = new Class();
            _Aux1 = new Class();
            _Aux2 = new Class();
        }

        /// <summary>
        /// The count is stored apart from the three properties, and all three are serialized
        /// whatever its value.
        /// </summary>
        [XmlAttribute(AttributeName = "Count")]
        public int NumClasses
        {
            get { return _NumClasses; }
            set { _NumClasses = value; }
        }

        public Class Main
        {
            get { return _Main; }
            set { _Main = value; }
        }

        public Class Aux1
        {
            get { return _Aux1; }
            set { _Aux1 = value; }
        }

        public Class Aux2
        {
            get { return _Aux2; }
            set { _Aux2 = value; }
        }
    }
}
