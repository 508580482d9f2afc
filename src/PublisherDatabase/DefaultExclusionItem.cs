/*
 * Records one default exclusion: the assignment flags it covers, the custom index and the exclude
 * mode. Publisher.GetDefaultExclusionModeForAssignment finds these by flag containment and index.
 */
using System.Xml.Serialization;
using MSATools.PublisherDatabase.DefaultExclusions;

namespace MSATools.PublisherDatabase
{
	public class DefaultExclusionItem
	{
		#region // Publics ..
		public DefaultExclusionItem()
		{
			_AssignmentType = AssignmentType.None;
			// -1 equals the default iCustomAssignmentIndex that Publisher passes for non-custom
			// duties, so plain items match lookups made without an index.
			_CustomAssignmentIndex = -1;
			_DefaultExcludeMode = DefaultExcludeMode.None;
		}
		#endregion // Publics ..
		#region // Privates ...
		private AssignmentType _AssignmentType;
		private int _CustomAssignmentIndex;
		private DefaultExcludeMode _DefaultExcludeMode;
		#endregion // Privates ...

		#region // Publics ...
		[XmlAttribute]
		public AssignmentType AssignmentType
		{
			get
			{
				return (_AssignmentType);
			}
			set
			{
				_AssignmentType = value;
			}
		}
		[XmlAttribute]
		public int CustomAssignmentIndex
		{
			get
			{
				return (_CustomAssignmentIndex);
			}
			set
			{
				_CustomAssignmentIndex = value;
			}
		}
		[XmlAttribute]
		public DefaultExcludeMode DefaultExcludeMode
		{
			get
			{
				return (_DefaultExcludeMode);
			}
			set
			{
				_DefaultExcludeMode = value;
			}
		}
		#endregion // Publics ..
	}
}
