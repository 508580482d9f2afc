/*
 * Holds a publisher's availability: whether midweek and weekend meetings are possible, specific
 * days off, and per-schedule default exclusions. The helper methods convert the day list to and
 * from arrays and drop past days on the way in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MSATools.PublisherDatabase
{
	public class Availability
	{
		#region // Privates..
		private bool _Midweek;
		private bool _Weekend;
		// Establish the list of dates on which the publisher is not available to serve ...
		private List<DateTime> _DatesNotAvailable = new List<DateTime>();
		/// <summary>
		/// Per-schedule exclusion settings; Publisher.SetDefaultExclusionModeForAssignment adds an
		/// entry per ScheduleType.Index only when one is missing.
		/// </summary>
		private List<DefaultExclusions.ScheduleType> _DefaultExclusions = new List<DefaultExclusions.ScheduleType>();
		#endregion // Privates..
		#region // Publics ...
		[XmlAttribute]
		public bool Midweek
		{
			get
			{
				return (_Midweek);
			}
			set
			{
				_Midweek = value;
			}
		}
		[XmlAttribute]
		public bool Weekend
		{
			get
			{
				return (_Weekend);
			}
			set
			{
				_Weekend = value;
			}
		}
        /// <summary>
        /// DataType "date" makes XmlSerializer write only the calendar day, dropping any time of
        /// day. Assigning this list directly skips the past-day filter of SetDatesNotAvailable.
        /// </summary>
        [XmlArray]
        [XmlArrayItem(ElementName="Date", DataType="date")]
        public List<DateTime> DatesNotAvailable
		{
			get
			{
				return ( _DatesNotAvailable );
			}
			set
			{
				_DatesNotAvailable = value;
			}
		}
        [XmlArray]
        [XmlArrayItem()]
        public List<DefaultExclusions.ScheduleType> DefaultExclusions
		{
			get
			{
				return ( _DefaultExclusions );
			}
			set
			{
				_DefaultExclusions = value;
			}
		}
		#endregion // Publics ...

		#region // Helper methods ..
		/// <summary>
		/// Returns a fresh array, so changes to it do not affect the stored list.
		/// </summary>
		public DateTime[] GetDatesNotAvailable()
		{
			return ( _DatesNotAvailable.ToArray() );
		}
		public void SetDatesNotAvailable( DateTime[] listDatesNotAvailable )
		{
			// Null clears the existing list in place rather than replacing it, so anyone holding
			// that list sees it emptied.
			if (listDatesNotAvailable == null)
			{
				_DatesNotAvailable.Clear();
			}
			else
			{
				// Filter out any dates that are less than today ...
				_DatesNotAvailable = new List<DateTime>( listDatesNotAvailable.Where<DateTime>(
					delegate(DateTime d)
					{
						// Compares by day only: yesterday is dropped, while today at any hour,
						// even earlier than now, is kept.
						return ( d.Date >= DateTime.Today );
					}
					)
				);
			}
		}
		#endregion // Helper method ...
	}
}
