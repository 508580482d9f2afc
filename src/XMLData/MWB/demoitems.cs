/*
 * Holds the list of demonstrations for a week and turns it into text for a calendar event body.
 * ToEventItemBodyString walks the demos in order. Consecutive demos whose descriptions match
 * case-insensitively share one bracketed section. Within each demo, participant names are joined
 * by separators chosen from their tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MSATools.XMLData.MWB
{
    public class DemoItems
    {
        private int _NumDemos;
        private List<Demo> _Demos;

        public DemoItems()
        {
            _NumDemos = 0;
            _Demos = new List<Demo>();
        }

        #region Serializeable Properties

        [XmlAttribute(AttributeName="Count")]
        public int NumDemos
        {
            get { return _NumDemos; }
            set { _NumDemos = value; }
        }

        [XmlElement(ElementName="Demo")]
        public List<Demo> Demos
        {
            get { return _Demos; }
            set { _Demos = value; }
        }

        #endregion

        /// <summary>
        /// Returns an empty string when there are no demos. The Demos list itself drives the
        /// output, not the Count attribute.
        /// </summary>
        public string ToEventItemBodyString(string strAssistantLabel)
        {
            string strOutput = string.Empty;
            // Both indexes start at -1 and are bumped at the top of their loops, so each equals
            // the current position and can reach the previous item.
            int i = -1;

            // Add from every demo...
            foreach (Demo oDemo in _Demos)
            {
                i++;
                if (i == 0)
                {
                    strOutput += " [" + oDemo.Description + ": ";
                }
                else
                    if (String.Compare(oDemo.Description, _Demos[i - 1].Description, true) != 0)
                {
                    // A new description closes the previous bracket and opens a new one on the
                    // next line, while a repeated description only adds a comma, so same-named
                    // demos share one bracket.
                    strOutput += "]" + Environment.NewLine + " [" + oDemo.Description + ": ";
                }
                else
                {
                    // Insert a comma.
                    strOutput += ", ";
                }

                if (oDemo.Prefix != string.Empty)
                {
                    strOutput += " " + oDemo.Prefix + " ";
                }

                // Add every participant in this demo...
                int j = -1;
                foreach (Participant oParticipant in oDemo.Participants)
                {
                    j++;
                    if (j > 0)
                    {
                        // Names are joined with a slash when the two tasks match
                        // case-insensitively or the second task equals the assistant label, and
                        // with a dash otherwise. With label Assistant, Ann (Student) then Bo
                        // (Assistant) gives Ann / Bo, while Ann (Student) then Cy (Householder)
                        // gives Ann - Cy.
                        if (String.Compare(oParticipant.Task, oDemo.Participants[j - 1].Task, true) == 0 ||
                                (String.Compare(oParticipant.Task, strAssistantLabel, true) == 0))
                        {
                            strOutput += " / ";
                        }
                        else
                        {
                            strOutput += " - ";
                        }
                    }
                    strOutput += oParticipant.Name;
                }

                // Only the last demo writes the final closing bracket; earlier ones close when the
                // description changes. Two demos both named A, holding Ann and Bo, give " [A:
                // Ann", a newline, then ", Bo]" and a newline.
                if (i == _Demos.Count - 1)    // If last demo, close bracket ...
                {
                    strOutput += "]";
                }

                strOutput += Environment.NewLine;
            }

            return strOutput;
        }
    }
}
