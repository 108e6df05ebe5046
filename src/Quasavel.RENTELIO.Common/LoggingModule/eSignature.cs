using System;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    [Serializable]
    public class eSignature
    {
        /// <summary>
        /// These private auto-properties are backing storage only; XmlSerializer writes just the
        /// public properties below.
        /// </summary>
        private string mUserID { get; set; }
        private string mUserFirstName { get; set; }
        private string mUserLastName { get; set; }
        /// <summary>
        /// The one plain field; the others are auto-properties, but each is used the same way.
        /// </summary>
        private string mState;
        /// <summary>
        /// Held as free text; nothing here parses or checks its format.
        /// </summary>
        private string mTimestamp { get; set; }

        /// <summary>
        /// the String value of the current state according to the case
        /// </summary>
        [XmlAttribute("state")]
        public string State 
        {
            get { return mState; }
            set { mState = value; }
        }

        /// <summary>
        /// UserID of the user who caused the Signning
        /// </summary>
        [XmlAttribute("userId")]
        public string  UserID
        {
            get { return mUserID; }
            set { mUserID = value; }
        }

        /// <summary>
        /// The FirstName of the user who caused the signning
        /// </summary>
        [XmlAttribute("firstName")]
        public string UserFirstName
        {
            get { return mUserFirstName; }
            set { mUserFirstName = value; }
        }
        /// <summary>
        /// The LastName of the user who caused the signning
        /// </summary>
        [XmlAttribute("lastName")]
        public string UserLastName
        {
            get { return mUserLastName; }
            set { mUserLastName = value; }
        }
        /// <summary>
        /// a string containing the time of the signning occurance
        /// </summary>
        [XmlAttribute("timestamp")]
        public string Timestamp
        {
            get { return mTimestamp; }
            set { mTimestamp = value; }
        }
    }
}
