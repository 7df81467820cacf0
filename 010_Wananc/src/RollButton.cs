#pragma warning disable 1591

using System.Drawing;
using System.Windows.Forms;

namespace Wananc
{
    /// <summary>
    /// Class to extend Button with an image, i.e. symbol, for normal button presentation
    /// and another extended image, i.e. symbol_extended, for mouse roll-on effect
    /// </summary>
    internal class RollButton : Button
    {
        /// <summary>
        /// The button only references these images and never disposes them. The caller owns them.
        /// </summary>
        Image m_RollOffImage = null;
        Image m_RollOnImage = null;

        #region Properties

        /// <summary>
        /// Button mouse hover on image
        /// </summary>
        public Image RollOnImage
        {
            get
            {
                return m_RollOnImage;
            }
            set
            {
                m_RollOnImage = value;
            }
        }

        /// <summary>
        /// Button mouse hover off image
        /// </summary>
        public Image RollOffImage
        {
            get
            {
                return m_RollOffImage;
            }
            set
            {
                m_RollOffImage = value;
            }
        }

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public RollButton()
        {
            // The images swap only on these events, so the starting Image must be set separately.
            // Setting RollOffImage alone shows nothing until the mouse first leaves.
            this.MouseEnter += new System.EventHandler(this.RollButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.RollButton_MouseLeave);
        }

        /// <summary>
        /// Assigns button image for mouse hover off
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RollButton_MouseLeave(object sender, System.EventArgs e)
        {
            // A null image leaves the current Image in place rather than clearing it.
            if (m_RollOffImage != null)
                this.Image = m_RollOffImage;
        }

        /// <summary>
        /// Assigns button image for mouse hover on
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RollButton_MouseEnter(object sender, System.EventArgs e)
        {
            if (m_RollOnImage != null)
                this.Image = m_RollOnImage;
        }
    }
}
#pragma warning restore 1591
