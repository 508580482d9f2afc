/*
 * Field service group, serialized as an element with Id as an attribute and Name as the element's
 * text.
 */
using System.Xml.Serialization;

namespace MSATools.PublisherDatabase
{
    public class Group
    {
		#region // Privates ...
		int		id;
		string	name;
		#endregion // Privates ...
		#region // Publics ...
		[XmlAttribute]
        public int Id
		{
			get
			{
				return ( id );
			}
			set
			{
				id = value;
			}
		}
		[XmlText]
		public string Name
        {
			get
			{
				return ( name );
			}
			set
			{
				name = value;
			}
		}
		/// <summary>
		/// The parameterless constructor lets XmlSerializer create instances; defaults are Id 0 and
		/// an empty name.
		/// </summary>
		public Group()
		{
			this.Id = 0;
			this.Name = string.Empty;
		}
		public Group(int groupId, string groupName)
		{
			this.Id = groupId;
			this.Name = groupName;
		}
        #endregion // Publics ...
    }
}
