/*
 * Holds one schedule's index and its list of default exclusion items in a shape XmlSerializer can
 * read and write, with the index as an attribute and the items as an array. SetExclusions keeps
 * the list free of None entries by adding, updating or removing the first item that matches an
 * assignment type and custom index.
 */
#nullable disable
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

namespace MSATools.PublisherDatabase.DefaultExclusions
{
    public class ScheduleType
    {
        private int _Index;
        private List<DefaultExclusionItem> _DefaultExclusionItems;


        [XmlAttribute(DataType = "int")]
        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }

        [XmlArray]
        public List<DefaultExclusionItem> DefaultExclusionItems
        {
            get { return _DefaultExclusionItems; }
            set { _DefaultExclusionItems = value; }
        }

        /// <summary>
        /// The list starts empty, so SetExclusions can search it without a null check.
        /// </summary>
        public ScheduleType()
        {
            _Index = 0;
            _DefaultExclusionItems = new List<DefaultExclusionItem>();
        }

        public void SetExclusions(AssignmentType eAssignmentType, int iCustomAssignmentIndex, DefaultExcludeMode eExcludeMode)
        {
            // HasFlag matches when the stored value contains every bit of the requested type, so
            // an item stored as A|B is found for a request of A alone.
            DefaultExclusionItem existingItem
                = _DefaultExclusionItems.Find(x => x.AssignmentType.HasFlag(eAssignmentType)
                    && x.CustomAssignmentIndex == iCustomAssignmentIndex);
            
            if (existingItem == null)
            {
                // None is never stored; the absence of an item already means no
                // exclusions.
                if (eExcludeMode == DefaultExcludeMode.None)
                {
                    return;
                }

                DefaultExclusionItem newItem = new()
                {
                    AssignmentType = eAssignmentType,
                    CustomAssignmentIndex = iCustomAssignmentIndex,
                    DefaultExcludeMode = eExcludeMode
                };
                _DefaultExclusionItems.Add(newItem);
            }
            else
            {
                if (eExcludeMode == DefaultExcludeMode.None)
                {
                    // Switching back to None removes the item to keep that rule.
                    _DefaultExclusionItems.Remove(existingItem);
                    return;
                }

                // The item keeps its stored AssignmentType, so when it was matched through a
                // subset of its flags, the new mode covers all of them.
                existingItem.DefaultExcludeMode = eExcludeMode;
            }
        }
    }
}
