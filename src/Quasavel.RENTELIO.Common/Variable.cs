using System;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common
{
    /// <summary>
    /// This Class is used to store all VENUS Variables either passed from VENUS or 
    /// from the Wizard itself to be sent to VENUS
    /// </summary>
    [XmlInclude(typeof(Common.MethodData.RentelioDataSet))] 
    [Serializable]
    public class Variable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Variable"/> class.
        /// </summary>
        /// <param name="pDefaultName">The VENUS variable name.</param>
        public Variable( string pDefaultName)
        {
            // Value starts as an empty string rather than null. AssignedName stays empty until the
            // wizard gives the variable its own name.
            mDefaultName = pDefaultName;
            mValue = "";
            mAssignedName = string.Empty;
        }
        /// <summary>
        /// Initializes a new instance of the Variable class.
        /// </summary>
        internal Variable()
        {
            // All fields start empty, not null, so a member missing from deserialized XML is left
            // as an empty string.
            mDefaultName = string.Empty;
            mValue = string.Empty;
            mAssignedName = string.Empty;
        }

        /// <summary>
        /// Creates a Generic Variable that is not known at compile time
        /// This enables an application to be forward looking and implement
        /// variables that are not know when the code is written
        /// </summary>
        /// <param name="pDefaultName">The VENUS variable name.</param>
        /// <param name="pVariableValue">The instance of the specific type of variable</param>
        internal Variable(string pDefaultName, object pVariableValue)
        {
            mDefaultName = pDefaultName;
            // The value is stored as given, with no type check. Because Value is typed object,
            // XmlSerializer can only write a value whose type it knows, which is why
            // RentelioDataSet is named in the XmlInclude on this class.
            mValue = pVariableValue;
            mAssignedName = string.Empty;
        }
        /// <summary>
        /// Creates a Generic Variable that is not known at compile time
        /// This enables an application to be forward looking and implement
        /// variables that are not know when the code is written
        /// </summary>
        /// <param name="pDefaultName">The VENUS variable name.</param>
        /// <param name="pVariableValue">The instance of the specific type of variable</param>
        /// <param name="pAssignedName">The name the GUI application understand the variable to represent</param>
        internal Variable(string pDefaultName, object pVariableValue, string pAssignedName)
        {
            mDefaultName = pDefaultName;
            mValue = pVariableValue;
            mAssignedName = pAssignedName;
        }

        private string mDefaultName;
        /// <summary>
        /// Gets the default name of the VENUS variable.
        /// </summary>
        /// <remarks>The default name is set at construction and is settage must be done 
        /// at construction.</remarks>
        /// <value>The default name of the VENUS variable.</value>
        [XmlAttribute("DefaultName")]
        public string DefaultName
        {
            get 
            { 
                return mDefaultName; 
            }
            // XML serialization support
            set 
            { 
                mDefaultName = value; 
            }
        }

        private string mAssignedName;
        /// <summary>
        /// Gets /sets the variable wizard assigned name.  This name is how the 
        /// wizard will refer to this variable.
        /// </summary>
        /// <value>The wizard assigned name of the VENUS variable.</value>
        [XmlAttribute("AssignedName")]
        public string AssignedName
        {
            get 
            { 
                return mAssignedName; 
            }
            set 
            { 
                mAssignedName = value; 
            }
        }

        private object mValue;
        /// <summary>
        /// Gets / sets the value of the VENUS variable.  represented as Object
        /// the setter will only accept an int string or double
        /// </summary>
        /// <value>The value of the VENUS variable.</value>
        [XmlElement("Value")]
        public object Value
        {
            get 
            { 
                return mValue; 
            }
            set 
            { 
                mValue = value; 
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Variable"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="Variable"/>.
        /// </returns>
        public override string ToString()
        {
            // ToString never throws: a formatting failure returns the exception message instead. A
            // null field prints as empty text. DefaultName is not part of the output.
            string lReturn = string.Empty;
            try 
            {
                lReturn = string.Format( "AssignedName: {0}, Value: {1}", 
                    mAssignedName, mValue );
            
            }
            catch (Exception ex)
            {
                lReturn = ex.Message;
            }
            return lReturn;
        }
    }
}
