/*
 * Settings for the Meeting Workbook schedule: the shared base settings plus a list of id-keyed
 * text labels serialized under a Labels element. SetDefaultLabels fills that list with English
 * templates. Their numbered placeholders are composite-format slots, and the section headings have
 * none.
 */
using MSATools.XMLData.MWB;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MSATools.XMLData.Settings
{
    /// <summary>
    /// Use for generating Meeting Workbook Schedule xml file
    /// </summary>

    public class SettingsMWB : SettingsBase
    {
        /// <summary>
        /// Starts empty in the constructor; labels come either from the XML file or from
        /// SetDefaultLabels.
        /// </summary>
        private List<Label> _Labels;

        public SettingsMWB()
        {
            _Labels = new List<Label>();
        }

        #region Serializeable Properties   

        /// <summary>
        /// With no names given, the wrapper element is Labels and each item is written as a Label
        /// element.
        /// </summary>
        [XmlArray()]
        public List<Label> Labels
        {
            get { return _Labels; }
            set { _Labels = value; }
        }

        #endregion


        /// <summary>
        /// Appends without clearing or checking ids, so calling it on a list that already holds
        /// labels leaves duplicate ids. Call it on a fresh or emptied list.
        /// </summary>
        public void SetDefaultLabels()
        {
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_PRAYER", Text = "Prayer: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_CHAIRMAN", Text = "Chairman: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_AUX_CLASS_COUNSELLOR", Text = "Auxiliary Classroom Counsellor: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_AUX_CLASS1_COUNSELLOR", Text = "Auxiliary Classroom Counsellor 1: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_AUX_CLASS2_COUNSELLOR", Text = "Auxiliary Classroom Counsellor 2: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_DIGITAL_HOST", Text = "Host: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_DIGITAL_COHOST", Text = "Co-host: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_ZOOM_ATTENDANT", Text = "Zoom Attendant: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_WEEKLY_BIBLE_READING", Text = "Weekly Bible Reading: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_CBS_READER", Text = "Reader: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_CBS_MATERIAL", Text = "Material: {0}" });
            // Two slots, minutes then material, so 30 and a lesson title give Congregation Bible
            // Study (30 min.): followed by the title.
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_CBS", Text = "Congregation Bible Study ({0} min.): {1}" });
            // Four slots in order: talk title, minutes, then two names. Initial Call, 3, Ann and
            // Bo give Initial Call (3 min.): Ann / Bo.
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_STUDENT", Text = "{0} ({1} min.): {2} / {3}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_BIBLE_READING_MAIN", Text = "Bible Reading (4 min.): {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_BIBLE_READING_AUX1", Text = "Bible Reading (Aux1): {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_BIBLE_READING_AUX2", Text = "Bible Reading (Aux2): {0}" });
            // Four slots: item number, minutes, a theme and a value shown in parentheses. 2, 10,
            // Theme and Ann give Item 2 (10 min.): Theme (Ann).
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_ITEM", Text = "Item {0} ({1} min.): {2} ({3})" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_MAIN", Text = "Main:" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_AUX1", Text = "Aux1:" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_AUX2", Text = "Aux2:" });
            // Section headings, like the bare class names above them, take no arguments and are
            // used as they are.
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_OCLM", Text = "OUR CHRISTIAN LIFE AND MINISTRY" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_TFGW", Text = "TREASURES FROM GOD'S WORD" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_AYTFM", Text = "APPLY YOURSELF TO THE FIELD MINISTRY" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_LAC", Text = "LIVING AS CHRISTIANS" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_DFSG", Text = "Digging for Spiritual Gems" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_NOTE", Text = "Note: {0}" });
            _Labels.Add(new Label { ID = "IDS_TPL_MWB_GOOGLE_ASSISTANT", Text = "Assistant" });
        }
    }
}
