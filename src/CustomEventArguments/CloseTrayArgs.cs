using System;

namespace DiscEjector.CustomEventArguments
{
    /// <summary>
    /// Custom EventArguments containing data regarding the CloseTray event.
    /// </summary>
    public class CloseTrayArgs : EventArgs
    {
        #region Internal Vars
        /// <summary>
        /// Stored exactly as passed in; the value is not checked and can be null.
        /// </summary>
        string _DriveLetter;
        #endregion Internal Vars

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CloseTrayArgs"/> class.
        /// </summary>
        /// <param name="cta_DriveLetter">The drive letter.</param>
        public CloseTrayArgs(string cta_DriveLetter)
        {
            // Only the constructor sets the value, so the drive letter cannot change after the
            // event is raised.
            _DriveLetter = cta_DriveLetter;
        }
        #endregion Constructor

        #region Referenced Variables
        /// <summary>
        /// Gets the drive letter.
        /// </summary>
        public string DriveLetter
        {
            get { return _DriveLetter; }
        }
        #endregion Referenced Variables
    }
}
