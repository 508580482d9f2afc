/*
 * Describes one demonstration for XML serialization: a description and participant count carried
 * as attributes, an optional prefix, and the participants as repeated Participant elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    public class Demo
    {
        private string _Description;
        private int _NumParticipants;
        private string _Prefix;
        private List<Participant> _Participants;

        public Demo()
        {
            _Description = "";
            _NumParticipants = 0;
            _Prefix = "";
            _Participants = new List<Participant>();
        }

        [XmlAttribute]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Stored as given and not recalculated from Participants, so the two can disagree if only
        /// one is changed.
        /// </summary>
        [XmlAttribute(AttributeName="Count")]
        public int NumParticipants
        {
            get { return _NumParticipants; }
            set { _NumParticipants = value; }
        }

        /// <summary>
        /// DemoItems.ToEventItemBodyString skips an empty prefix and writes any other value, padded
        /// with spaces, before the participant names.
        /// </summary>
        public string Prefix
        {
            get { return _Prefix; }
            set { _Prefix = value; }
        }

        [XmlElement(ElementName = "Participant")]
        public List<Participant> Participants
        {
            get { return _Participants; }
            set { _Participants = value; }
        }
    }
}
