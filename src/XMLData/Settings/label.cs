/*
 * One text label keyed by an id, where the id is written as the id attribute and the text as the
 * element's own content.
 */
using System.Xml.Serialization;

namespace MSATools.XMLData.Settings
{
    public class Label
    {
        private string _ID, _Text;

        public Label()
        {
            _Text = "";
            _ID = "";
        }

        [XmlAttribute(AttributeName = "id")]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        [XmlText]
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
    }
}
