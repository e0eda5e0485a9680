using System;


namespace ThirdPartyTools
{
    /// <summary>
    /// Use your own "define" like these:
    ///    [StringValue("WPC8757")]
    /// Db8740Cm0,
    /// </summary>
    public class StringValueAttribute : System.Attribute
    {
        /// <summary>
        /// The setter is protected, so only subclasses can change the value after construction.
        /// </summary>
        public string StringValue { get; protected set; }

        public StringValueAttribute(string value)
        {
            this.StringValue = value;
        }
    }
}
