/*
 * Stores which meeting duties a publisher may be given. Most duties are bits in one AssignmentType
 * flags value, demonstrations are a separate bool, and custom duties are a list of indices. Each
 * bool property reads its bit with HasFlag and writes it by OR-ing the bit in or masking it out,
 * so callers and XmlSerializer see one attribute per duty while the class keeps one combined
 * value. The flags field is private, so the saved form is only these attributes, and loading
 * rebuilds the flags through each setter. CanUseFor answers single-duty queries, and IsPersonnel
 * reports whether any non-student role or custom duty is held.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MSATools.PublisherDatabase
{
	public class Assignments
	{
		#region // Privates ...
		/// <summary>
		/// Combined bit set of granted duties; it starts empty, and each flag-backed bool property
		/// below reads and writes one bit of it.
		/// </summary>
		private AssignmentType _Assignments = 0;
		/// <summary>
		/// Custom duties held, identified only by Index; Publisher.SetCanUseFor adds an index only
		/// when it is absent, so that path keeps one entry per index.
		/// </summary>
		private List<CustomAssignment> _CustomAssignments = new List<CustomAssignment>();
		/// <summary>
		/// Kept outside _Assignments; CanUseFor reads this bool for AssignmentType.Demonstration
		/// instead of testing a bit.
		/// </summary>
		private bool _UseForDemonstrations = false;
		#endregion // Privates ...
		#region // Publics ...
		/// <summary>
		/// The XML holds the attribute name, not the property name, so renaming the property leaves
		/// saved files readable, while changing the string does not.
		/// </summary>
		[XmlAttribute("Attendant")]
		public bool IsAttendant
		{
			get
			{
				// HasFlag is true only when every bit of its argument is set, so this reflects the
				// Attendant bit alone, whatever other duties are held.
				return (_Assignments.HasFlag(AssignmentType.Attendant));
			}
			set
			{
				// True ORs the bit in, and false ANDs with its complement. For example, flags
				// Attendant|Prayer set to false leave Prayer only, and other bits are untouched.
				if (value)
				{
					_Assignments |= AssignmentType.Attendant;
				}
				else
				{
					_Assignments &= ~AssignmentType.Attendant;
				}
			}
		}
		[XmlAttribute("ConductorCBS")]
		public bool IsConductorCBS
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.ConductorCBS));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.ConductorCBS;
				}
				else
				{
					_Assignments &= ~AssignmentType.ConductorCBS;
				}
			}
		}
		[XmlAttribute("ReaderCBS")]
		public bool IsReaderCBS
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.ReaderCBS));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.ReaderCBS;
				}
				else
				{
					_Assignments &= ~AssignmentType.ReaderCBS;
				}
			}
		}
		[XmlAttribute("Chairman")]
		public bool IsChairman
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.Chairman));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.Chairman;
				}
				else
				{
					_Assignments &= ~AssignmentType.Chairman;
				}
			}
		}
		[XmlAttribute("AuxClassCounsellor")]
		public bool IsAuxClassCounsellor
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.AuxClassCounsellor));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.AuxClassCounsellor;
				}
				else
				{
					_Assignments &= ~AssignmentType.AuxClassCounsellor;
				}
			}
		}
		/// <summary>
		/// The XML name is Microphones, while the flag is Mike and the property is
		/// UseForMicrophones.
		/// </summary>
		[XmlAttribute("Microphones")]
		public bool UseForMicrophones
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.Mike));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.Mike;
				}
				else
				{
					_Assignments &= ~AssignmentType.Mike;
				}
			}
		}
		[XmlAttribute("PlatformAttendant")]
		public bool UseForPlatformAttendant
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.PlatformAttendant));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.PlatformAttendant;
				}
				else
				{
					_Assignments &= ~AssignmentType.PlatformAttendant;
				}
			}
		}
		[XmlAttribute("Prayer")]
		public bool UseForPrayers
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.Prayer));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.Prayer;
				}
				else
				{
					_Assignments &= ~AssignmentType.Prayer;
				}
			}
		}
		/// <summary>
		/// Still read and written as the OCLM attribute, and IsPersonnel still counts this bit.
		/// </summary>
		[Obsolete("Use the OCLMTreasures, OCLMGems and OCLMLiving flag values instead.")]
		[XmlAttribute("OCLM")]
		public bool UseForOCLMAssignments
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.OCLM));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.OCLM;
				}
				else
				{
					_Assignments &= ~AssignmentType.OCLM;
				}
			}
		}
		[XmlAttribute("Sound")]
		public bool IsSoundServant
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.Sound));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.Sound;
				}
				else
				{
					_Assignments &= ~AssignmentType.Sound;
				}
			}
		}
		/// <summary>
		/// Still persisted as the Student attribute; unlike OCLM, IsPersonnel does not count it,
		/// and Publisher.SetCanUseFor has no case for it.
		/// </summary>
		[Obsolete("Use the StudentBibleReading, StudentDiscussion and StudentTalk flag values instead.")]
		[XmlAttribute("Student")]
		public bool IsStudent
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.Student));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.Student;
				}
				else
				{
					_Assignments &= ~AssignmentType.Student;
				}
			}
		}
		[XmlAttribute("StudentBibleReading")]
		public bool CanUseForStudentBibleReading
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.StudentBibleReading));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.StudentBibleReading;
				}
				else
				{
					_Assignments &= ~AssignmentType.StudentBibleReading;
				}
			}
		}
		[XmlAttribute("StudentDiscussion")]
		public bool CanUseForStudentDiscussion
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.StudentDiscussion));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.StudentDiscussion;
				}
				else
				{
					_Assignments &= ~AssignmentType.StudentDiscussion;
				}
			}
		}
		[XmlAttribute("StudentTalk")]
		public bool CanUseForStudentTalk
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.StudentTalk));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.StudentTalk;
				}
				else
				{
					_Assignments &= ~AssignmentType.StudentTalk;
				}
			}
		}
		[XmlAttribute("Assistant")]
		public bool IsAssistant
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.Assistant));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.Assistant;
				}
				else
				{
					_Assignments &= ~AssignmentType.Assistant;
				}
			}
		}
		[XmlAttribute("Host")]
		public bool IsHost
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.Host));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.Host;
				}
				else
				{
					_Assignments &= ~AssignmentType.Host;
				}
			}
		}
		[XmlAttribute("CoHost")]
		public bool IsCoHost
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.CoHost));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.CoHost;
				}
				else
				{
					_Assignments &= ~AssignmentType.CoHost;
				}
			}
		}
		[XmlAttribute("ZoomAttendant")]
		public bool IsZoomAttendant
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.ZoomAttendant));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.ZoomAttendant;
				}
				else
				{
					_Assignments &= ~AssignmentType.ZoomAttendant;
				}
			}
		}
		[XmlAttribute("OCLMTreasures")]
		public bool UseForTreasuresItem
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.OCLMTreasures));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.OCLMTreasures;
				}
				else
				{
					_Assignments &= ~AssignmentType.OCLMTreasures;
				}
			}
		}
		[XmlAttribute("OCLMGems")]
		public bool UseForGemsItem
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.OCLMGems));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.OCLMGems;
				}
				else
				{
					_Assignments &= ~AssignmentType.OCLMGems;
				}
			}
		}
		[XmlAttribute("OCLMLiving")]
		public bool UseForLivingItems
		{
			get
			{
				return (_Assignments.HasFlag(AssignmentType.OCLMLiving));
			}
			set
			{
				if (value)
				{
					_Assignments |= AssignmentType.OCLMLiving;
				}
				else
				{
					_Assignments &= ~AssignmentType.OCLMLiving;
				}
			}
		}
		[XmlAttribute("Demonstrations")]
		public bool UseForDemonstrations
		{
			get
			{
				return (_UseForDemonstrations);
			}
			set
			{
				_UseForDemonstrations = value;
			}
		}
		/// <summary>
		/// Only adds bits: a combined value grants all its duties at once, and nothing here clears
		/// a bit.
		/// </summary>
		public void UseFor( AssignmentType eAssignment )
		{
			_Assignments |= eAssignment;
		}
		public bool CanUseFor( AssignmentType eAssignment )
		{
			bool bCanUse = false;

			if (eAssignment == AssignmentType.Demonstration)
			{
				// Demonstration assignments don't fit into the _Assignments flags, so use a separate member.
				bCanUse = UseForDemonstrations;
			}
			else
			{
				// For a combined argument this is true only when all its bits are set; asking for
				// Host|CoHost with only Host granted returns false.
				bCanUse = _Assignments.HasFlag( eAssignment );
			}

			return ( bCanUse );
		}
		#endregion // Publics ...

		/// <summary>
		/// Serialized as a child array; the setter stores the caller's list object itself, so later
		/// changes to that list show up here.
		/// </summary>
		[XmlArray]
		public List<CustomAssignment> CustomAssignments
		{
			get
			{
				return ( _CustomAssignments );
			}
			set
			{
				_CustomAssignments = value;
			}
		}

		#region // Helper methods ...
		/// <summary>
		/// True when at least one listed role bit is set or any custom duty exists; the else-if
		/// chain stops at the first hit. AuxClassCounsellor, Assistant, Student, the three Student*
		/// bits and demonstrations are not checked, so a publisher with only StudentTalk and
		/// Assistant returns false.
		/// </summary>
		public bool IsPersonnel()
		{
			bool bIsPersonnel = false;
			if (_Assignments.HasFlag(AssignmentType.Attendant))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.ConductorCBS))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.ReaderCBS))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.Chairman))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.Mike))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.PlatformAttendant))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.Prayer))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.OCLM))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.Sound))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.Host))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.CoHost))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.ZoomAttendant))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.OCLMTreasures))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.OCLMGems))
			{
				bIsPersonnel = true;
			}
			else
			if (_Assignments.HasFlag(AssignmentType.OCLMLiving))
			{
				bIsPersonnel = true;
			}
			else
			if (_CustomAssignments.Count > 0)
			{
				bIsPersonnel = true;
			}

			return bIsPersonnel;
		}
		#endregion // Helper methods ...
	}

}
