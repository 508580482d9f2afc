/*
 * A participant with a name and a task. The task is stored in XML as an element named "Type", and
 * both values default to empty strings instead of null.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    public class Participant
    {
        private string _Name;
        private string _Task;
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
        [XmlElement(ElementName = "Type")]
        public string Task
        {
            get
            {
                return _Task;
            }
            set
            {
                _Task = value;
            }
        }

        public Participant() {
            _Name = "";
            _Task = "";
        }
    }
}
