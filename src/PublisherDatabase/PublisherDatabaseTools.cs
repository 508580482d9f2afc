/*
 * Loads and saves the publisher database as a fixed XML file under the roaming application data
 * folder, and answers lookups against the in-memory PublisherData. ReadPublisherDatabase replaces
 * that data with the deserialized file and rebuilds its name dictionary. SavePublisherData
 * rebuilds the list from the dictionary before serializing, so lookups work on the dictionary
 * while the file holds the list. QuickRead pulls only publisher names straight from the XML.
 * Exceptions in the instance methods are logged and surface as a false result.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace MSATools.PublisherDatabase
{
	internal class PublisherDatabaseTools
	{
		private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

		private PublisherData _PublisherData;

		public PublisherData PublisherData
		{
			get { return _PublisherData; }
		}

		public PublisherDatabaseTools()
		{
			_PublisherData = new PublisherData();
        }
        /// <summary>
        /// Returns the Name text of each Publisher under Publishers in the given namespace, in
        /// document order. Load errors are not caught here.
        /// </summary>
        public static List<string> QuickRead()
        {
            string filePathXml = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Meeting Schedule Assistant\\MSA_PublisherDatabase.XML");
            XDocument doc = XDocument.Load(filePathXml);
            XNamespace ns = XNamespace.Get(@"http://www.schedulingapp.example/msa");
            if (doc.Root != null)
            {
                return doc.Root.Elements(ns + "Publishers").Elements(ns + "Publisher").Elements(ns + "Name").Select(element => element.Value).ToList();
            }
            return null;
        }

        public bool ReadPublisherDatabase()
        {
            string filePathXml = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Meeting Schedule Assistant\\MSA_PublisherDatabase.XML");
			bool bResult = false;

			try
			{
				// Replacing the data before reading means a failed read leaves an empty database
				// rather than the earlier contents.
				_PublisherData = new PublisherData();
				_PublisherData.Publishers.Clear();
				XmlSerializer serializer = new XmlSerializer(_PublisherData.GetType());
				using (StreamReader streamReader = new StreamReader(filePathXml))
				{
					if (serializer != null && streamReader != null)
					{
						object unit = serializer.Deserialize(streamReader);
						if (unit != null)
						{
							_PublisherData = (PublisherData)unit;
                            // The file carries publishers as a list, while PublisherExists and
                            // GetPublisher look names up in the dictionary, so the dictionary must
                            // be rebuilt after every load.
                            _PublisherData?.BuildPublisherDictionaryFromList();
                            bResult = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex);
			}

            return (bResult);
        }

		public bool SavePublisherData()
		{
            string filePathXml = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Meeting Schedule Assistant\\MSA_PublisherDatabase.XML");
			bool bResult = false;

			try
			{
                XmlSerializer serializer = new XmlSerializer(_PublisherData.GetType());
                // The writer overwrites any existing file as soon as it opens, before
                // serialization starts.
                using (StreamWriter streamWriter = new StreamWriter(filePathXml))
                {
                    // Create list from dictionary.
                    _PublisherData.BuildPublisherListFromDictionary();

                    // Serialize.
                    serializer.Serialize(streamWriter, _PublisherData);
                    bResult = true;
                }
            }
            catch (Exception ex)
			{
				_logger.Error(ex);
			}
            
			return (bResult);
        }

		public bool PublisherExists(string strPublisher)
		{
			bool bResult = false;

			try
			{
				// Any exception from the lookup is logged and reported as not found.
				bResult = _PublisherData.PublisherDictionary.ContainsKey(strPublisher);
            }
			catch (Exception ex)
			{
				_logger.Error(ex);
			}

			return (bResult);
		}

		public bool AddPublisher(string strName, string strNotes, Gender eGender, Appointed eAppointedAs, Serving eServingAs, bool bUseForDemonstrations, bool bAvailableMidweek, bool bAvailableWeekend, DateTime[]? listDatesNotAvailable = null)
		{
			try
			{
				// Any exception from the data layer is logged along with the name and turned into
				// false.
				_PublisherData.AddPublisher(strName, strNotes, eGender, eAppointedAs, eServingAs, bUseForDemonstrations, bAvailableMidweek, bAvailableWeekend, listDatesNotAvailable);
			}
			catch(Exception ex)
			{
				_logger.Error(ex);
                _logger.Info(strName);
                return false;
			}

			return true;
		}

		/// <summary>
		/// Both out values are set first, so thePublisher stays null and bResult stays false unless
		/// the name is a key in the dictionary.
		/// </summary>
		public void GetPublisher(string strPublisher, out Publisher thePublisher, out bool bResult)
		{
			bResult = false;
			thePublisher = null;

			try
			{
				if (_PublisherData.PublisherDictionary.TryGetValue(strPublisher, out thePublisher))
				{
					bResult = true;
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex);
			}
		}
	}
}
