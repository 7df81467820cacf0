using System;
using System.Drawing;
using System.Windows.Forms;

namespace Wananc
{
    /// <summary>
    /// Five signal bars on panelConnect. PercentSignalStrength (0-100) sets how many are lit, one
    /// per 20 percent begun; they are lit green while Connected and dark grey otherwise.
    /// </summary>
    public class SignalStrengthIndicator : UserControl
    {
        private const int BARS = 5;
        private bool m_Connected;
        private int m_Percent;

        public SignalStrengthIndicator()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw, true);
        }

        public bool Connected
        {
            get { return m_Connected; }
            set { m_Connected = value; Invalidate(); }
        }

        public int PercentSignalStrength
        {
            get { return m_Percent; }
            set { m_Percent = Math.Max(0, Math.Min(100, value)); Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int lit = (m_Percent + 19) / 20;
            int barWidth = Width / (BARS * 2);
            for (int i = 0; i < BARS; i++)
            {
                int barHeight = (Height - 1) * (i + 1) / BARS;
                Rectangle bar = new Rectangle(i * barWidth * 2, Height - 1 - barHeight, barWidth, barHeight);
                Color c = (i < lit) ? (m_Connected ? Wananc_common.GetColor_Green() : Wananc_common.GetColor_DkGrey())
                                    : Wananc_common.GetColor_SilverGrey();
                using (Brush b = new SolidBrush(c))
                {
                    e.Graphics.FillRectangle(b, bar);
                }
            }
        }
    }
}
