/*
 * Describes one publisher and routes duty and exclusion queries to its Assignments and
 * Availability objects. CanUseFor and SetCanUseFor translate an AssignmentType, plus a custom
 * index for Custom, into the matching bool property, demonstration bool or custom-assignment
 * entry. The default-exclusion methods look up a ScheduleType by index inside
 * Availability.DefaultExclusions. They create one only when a non-None mode is being set, and read
 * back the mode of the first matching DefaultExclusionItem. Both child objects are created with
 * the publisher, but their setters can replace them.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace MSATools.PublisherDatabase
{
	public class Publisher
	{
		#region // Privates ...
		string			_Name;
		string			_Notes;
		Gender			_Gender;
		Appointed		_AppointedAs;
		Serving			_ServingAs;
		Availability	_Availability = new Availability();
		Assignments		_Assignments = new Assignments();
		bool			_AssignedToCongregation;
		bool			_AssignedToForeignLanguageGroup;
		int				_GroupId;
		bool			_GroupOverseer;
		bool			_GroupAssistant;
		#endregion // Privates ...
		#region // Publics ...
		/// <summary>
		/// New publishers belong to the congregation and not to a foreign-language group, with
		/// group 0 and no group role.
		/// </summary>
		public Publisher()
		{
			_AssignedToCongregation = true;
			_AssignedToForeignLanguageGroup = false;
			_GroupId = 0;
			_GroupOverseer = false;
			_GroupAssistant = false;
		}

		/// <summary>
		/// Without XmlAttribute, Name and Notes are written as child elements; PublisherData uses
		/// Name as its dictionary key.
		/// </summary>
		public string Name
		{
			set
			{
				_Name = value;
			}
			get
			{
				return ( _Name );
			}
		}
		public string Notes
		{
			set
			{
				_Notes = value;
			}
			get
			{
				return ( _Notes );
			}
		}
		[XmlAttribute]
		public Gender Gender
		{
			set
			{
				_Gender = value;
			}
			get
			{
				return ( _Gender );
			}
		}
		[XmlAttribute("Appointed")]
		public Appointed AppointedAs
		{
			set
			{
				_AppointedAs = value;
			}
			get
			{
				return ( _AppointedAs );
			}
		}
		[XmlAttribute("Serving")]
		public Serving ServingAs
		{
			set
			{
				_ServingAs = value;
			}
			get
			{
				return ( _ServingAs );
			}
		}
		[XmlAttribute]
		public bool AssignedToCongregation
		{
			set
			{
				_AssignedToCongregation = value;
			}
			get
			{
				return ( _AssignedToCongregation );
			}
		}
		[XmlAttribute]
		public bool AssignedToForeignLanguageGroup
		{
			get
			{
				return (_AssignedToForeignLanguageGroup);
			}
			set
			{
				_AssignedToForeignLanguageGroup = value;
			}
		}
		public Availability Availability
		{
			set
			{
				_Availability = value;
			}
			get
			{
				return ( _Availability );
			}
		}
		public Assignments Assignments
		{
			set
			{
				_Assignments = value;
			}
			get
			{
				return ( _Assignments );
			}
		}
		public int GroupId
		{
			get
			{
				return (_GroupId);
			}
			set
			{
				_GroupId = value;
			}
		}
		public bool GroupOverseer
		{
			get
			{
				return ( _GroupOverseer );
			}
			set
			{
				_GroupOverseer = value;
			}
		}
		public bool GroupAssistant
		{
			get
			{
				return ( _GroupAssistant );
			}
			set
			{
				_GroupAssistant = value;
			}
		}
		#endregion // Publics ...

		#region // Helper methods ...
		/// <summary>
		/// Demonstration returns true when UseForDemonstrations is set; otherwise it falls to
		/// Assignments.CanUseFor, which reads the same bool. Custom is true when any entry has the
		/// given index; if none does, the call falls through to a flag test for Custom. Every other
		/// value is a flag test, so Prayer with flags Prayer|Sound gives true.
		/// </summary>
		public bool CanUseFor(AssignmentType eAssignment, int iCustomAssignmentIndex = -1)
		{
			bool bCanUse = false;

			if ((eAssignment == AssignmentType.Demonstration) && (_Assignments.UseForDemonstrations == true))
			{
				bCanUse = true;
			}
			else
			if ((eAssignment == AssignmentType.Custom) && _Assignments.CustomAssignments.Any(x => x.Index == iCustomAssignmentIndex))
			{
				bCanUse = true;
			}
			else
			{
				bCanUse = _Assignments.CanUseFor(eAssignment);
			}

			return (bCanUse);
		}
		public void SetCanUseFor( bool bCanUse, AssignmentType eAssignment, int iCustomAssignmentIndex = -1 )
		{
			// Each case writes exactly one property; values without a case, such as OCLM and
			// Student, leave everything unchanged.
			switch (eAssignment)
			{
				case  AssignmentType.Attendant					: { _Assignments.IsAttendant						= bCanUse; } break;
				case  AssignmentType.ConductorCBS				: { _Assignments.IsConductorCBS						= bCanUse; } break;
				case  AssignmentType.Demonstration				: { _Assignments.UseForDemonstrations				= bCanUse; } break;
				case  AssignmentType.Mike						: { _Assignments.UseForMicrophones					= bCanUse; } break;
				case  AssignmentType.PlatformAttendant			: { _Assignments.UseForPlatformAttendant				= bCanUse; } break;
				case  AssignmentType.Prayer						: { _Assignments.UseForPrayers						= bCanUse; } break;
				case  AssignmentType.ReaderCBS					: { _Assignments.IsReaderCBS						= bCanUse; } break;
				case  AssignmentType.Chairman					: { _Assignments.IsChairman							= bCanUse; } break;
				case  AssignmentType.Sound						: { _Assignments.IsSoundServant						= bCanUse; } break;
				case  AssignmentType.Assistant					: { _Assignments.IsAssistant						= bCanUse; } break;
				case  AssignmentType.AuxClassCounsellor			: { _Assignments.IsAuxClassCounsellor				= bCanUse; } break;
				case  AssignmentType.StudentBibleReading		: { _Assignments.CanUseForStudentBibleReading		= bCanUse; } break;
				case  AssignmentType.StudentDiscussion			: { _Assignments.CanUseForStudentDiscussion			= bCanUse; } break;
				case  AssignmentType.StudentTalk				: { _Assignments.CanUseForStudentTalk				= bCanUse; } break;
				case  AssignmentType.Host						: { _Assignments.IsHost								= bCanUse; } break;
				case  AssignmentType.CoHost						: { _Assignments.IsCoHost							= bCanUse; } break;
				case  AssignmentType.ZoomAttendant				: { _Assignments.IsZoomAttendant					= bCanUse; } break;
				case  AssignmentType.OCLMTreasures				: { _Assignments.UseForTreasuresItem				= bCanUse; } break;
				case  AssignmentType.OCLMGems					: { _Assignments.UseForGemsItem						= bCanUse; } break;
				case  AssignmentType.OCLMLiving					: { _Assignments.UseForLivingItems					= bCanUse; } break;
 				// Adds an entry only if the index is absent, and removes every entry with that
 				// index when clearing, so repeated calls keep at most one entry per index.
 				case  AssignmentType.Custom						:
				{
					if ((bCanUse == true) && (_Assignments.CustomAssignments.Any(x => x.Index == iCustomAssignmentIndex) == false))
					{
						_Assignments.CustomAssignments.Add( new CustomAssignment() { Index = iCustomAssignmentIndex } );
					}
					else
					if ((bCanUse == false) && (_Assignments.CustomAssignments.Any(x => x.Index == iCustomAssignmentIndex) == true))
					{
						_Assignments.CustomAssignments.RemoveAll(x => x.Index == iCustomAssignmentIndex);
					}
				} break;
			}
		}
		/// <summary>
		/// The schedule entry is found by iScheduleType; updating its items is left to
		/// ScheduleType.SetExclusions.
		/// </summary>
		public void SetDefaultExclusionModeForAssignment(AssignmentType eAssignment, int iCustomAssignmentIndex = -1, int iScheduleType = 0, DefaultExclusions.DefaultExcludeMode eDefaultExcludeMode = DefaultExclusions.DefaultExcludeMode.None)
		{
			DefaultExclusions.ScheduleType objScheduleType = _Availability.DefaultExclusions.Find(x => x.Index == iScheduleType);

			// Setting None on a schedule with no entry does nothing, so clearing never creates
			// empty entries.
			if ((objScheduleType == null) && (eDefaultExcludeMode != DefaultExclusions.DefaultExcludeMode.None))
			{
				objScheduleType = new DefaultExclusions.ScheduleType() { Index = iScheduleType };
				_Availability.DefaultExclusions.Add(objScheduleType);
			}

			if (objScheduleType != null)
			{
				objScheduleType.SetExclusions(eAssignment, iCustomAssignmentIndex, eDefaultExcludeMode);
			}
		}
		public DefaultExclusions.DefaultExcludeMode GetDefaultExclusionModeForAssignment(AssignmentType eAssignment, int iCustomAssignmentIndex = -1, int iScheduleType = 0)
		{
			// None is returned when either the schedule entry or a matching item is missing.
			DefaultExclusions.DefaultExcludeMode eDefaultExcludeMode = DefaultExclusions.DefaultExcludeMode.None;

			DefaultExclusions.ScheduleType objScheduleType = _Availability.DefaultExclusions.Find(x => x.Index == iScheduleType);
			if (objScheduleType != null)
			{
				// Takes the first item in list order whose flags contain every bit of eAssignment
				// and whose custom index matches. For example, an item with AssignmentType
				// Prayer|Sound and index -1 answers a Prayer query made without an index.
				DefaultExclusionItem objDefaultExclusionItem = objScheduleType.DefaultExclusionItems.Find(x => x.AssignmentType.HasFlag(eAssignment) && (x.CustomAssignmentIndex == iCustomAssignmentIndex));
				if (objDefaultExclusionItem != null)
				{
					eDefaultExcludeMode = objDefaultExclusionItem.DefaultExcludeMode;
				}
			}

			return (eDefaultExcludeMode);
		}
		#endregion // Helper methods ...
	}
}
