namespace MSATools.XMLData.SRR
{
    /// <summary>
    /// One assignment of a meeting: the assignment's name and the person who has it.
    /// </summary>
    public class Assignment
    {
        private string _Name;
        private string _Person;

        public Assignment()
        {
            _Name = "";
            _Person = "";
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Person
        {
            get { return _Person; }
            set { _Person = value; }
        }

        public override string ToString()
        {
            return _Name + ": " + _Person;
        }
    }
}
