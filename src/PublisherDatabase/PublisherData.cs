/*
 * Root of the saved publisher database, holding a version, field service groups and publishers.
 * Publishers are kept twice: in the serialized list and in a name-keyed dictionary that
 * XmlSerializer ignores, and nothing keeps the two in step on its own. AddPublisher writes only to
 * the dictionary, so BuildPublisherListFromDictionary must run before saving. After loading,
 * BuildPublisherDictionaryFromList must run before lookups by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MSATools.PublisherDatabase
{
	[XmlRoot(ElementName="PublisherDatabase", Namespace="http://www.schedulingapp.example/msa")]
	public class PublisherData
	{
		#region // Privates ...
		int								_Version;
		List<Group>						_FieldServiceGroups;
		List<Publisher>					_Publishers;
		Dictionary<string, Publisher>	_PublishersDictionary;
		#endregion // Privates ...
		#region // Publics ...
		[XmlAttribute("Version")]
		public int Version
		{
			set
			{
				_Version = value;
			}
			get
			{
				return ( _Version );
			}
		}

		public PublisherData()
		{
			// -1 remains when no Version attribute is read.
			_Version					= -1;
			_Publishers					= new List<Publisher>();
			_PublishersDictionary		= new Dictionary<string, Publisher>();
			_FieldServiceGroups			= new List<Group>();
		}

		public List<Group> FieldServiceGroups
		{
			get
			{
				return (_FieldServiceGroups);
			}
			set
			{
				_FieldServiceGroups		= value;
			}
		}

		public List<Publisher> Publishers
		{
			set
			{
				_Publishers = value;
			}
			get
			{
				return ( _Publishers );
			}
		}

		/// <summary>
		/// The setter ignores the assigned value and rebuilds from the list, as
		/// BuildPublisherDictionaryFromList does.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, Publisher> PublisherDictionary
		{
			set
			{
				_PublishersDictionary = _Publishers.ToDictionary( x=>x.Name, x=> x);
			}
			get
			{
				return ( _PublishersDictionary );
			}
		}
		public void BuildPublisherDictionaryFromList()
		{
			// ToDictionary throws on a duplicate or null name; the old dictionary is replaced only
			// if the build succeeds.
			_PublishersDictionary = _Publishers.ToDictionary(x => x.Name, x => x);
		}
		public void BuildPublisherListFromDictionary()
		{
			// List order follows dictionary enumeration, which .NET does not specify.
			_Publishers = _PublishersDictionary.Select(x => x.Value).ToList();
		}
		#endregion // Publics ...

		#region // Helper methods ...
		public void AddPublisher
		(
			string				strName,
			string				strNotes,
			Gender				eGender,
			Appointed			eAppointedAs,
			Serving				eServingAs,
			bool				bUseForDemonstrations,
			bool				bAvailableMidweek,
			bool				bAvailableWeekend,
			DateTime[]			listDatesNotAvailable
		)
		{
			Publisher				objPublisher = new Publisher();
			objPublisher.Name			= strName;
			objPublisher.Notes			= strNotes;
			objPublisher.Gender			= eGender;
			objPublisher.AppointedAs	= eAppointedAs;
			objPublisher.ServingAs		= eServingAs;
			objPublisher.Assignments.UseForDemonstrations				= bUseForDemonstrations;
			objPublisher.Availability.Midweek							= bAvailableMidweek;
			objPublisher.Availability.Weekend							= bAvailableWeekend;
			// Dates are copied as given, without the past-day filter of
			// Availability.SetDatesNotAvailable.
			if (listDatesNotAvailable != null)
			{
				objPublisher.Availability.DatesNotAvailable = new List<DateTime>( listDatesNotAvailable );
			}

			// Dictionary.Add throws ArgumentException if the name already exists, and then nothing
			// is added.
			_PublishersDictionary.Add( strName, objPublisher );
		}
		/// <summary>
		/// Empties both publisher collections; Version and FieldServiceGroups are kept.
		/// </summary>
		public void Reset()
		{
			_Publishers.Clear();
			_PublishersDictionary.Clear();
		}
		#endregion // Helper methods ...
	}

}
