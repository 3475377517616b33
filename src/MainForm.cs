using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Launcher
{
    /// <summary>The launcher's window: draws the last Snapshot it was handed.</summary>
    internal sealed class MainForm : Form
    {
        Snapshot snap;
        int frame;
        readonly Font big = Art.Ui(18, true), small = Art.Ui(13);

        public MainForm(Snapshot s)
        {
            // Form.Text hides the Text class here, hence base.Text and Launcher.Text below.
            base.Text = Stamp.Game;
            Icon = Art.AppIcon;
            ClientSize = new Size(640, 360);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            DoubleBuffered = true;
            BackColor = Color.FromArgb(24, 26, 31);
            ForeColor = Color.Gainsboro;
            Take(s);
            var t = new Timer { Interval = 1000 / Art.LogoFps };
            t.Tick += delegate { frame++; Invalidate(); };
            Disposed += delegate { t.Dispose(); };
            t.Start();
        }

        /// <summary>Keeps a copy of the state, so later changes to s do not reach the window.</summary>
        public void Take(Snapshot s)
        {
            snap = s.Copy();
            Invalidate();
        }

        /// <summary>The text lines of the state, top to bottom, in the chosen language.</summary>
        internal List<string> Lines()
        {
            var l = new List<string>();
            switch (snap.Phase)
            {
                case Phase.NoGame:
                    l.Add(snap.Offline ? Launcher.Text.NoNetRetry : Launcher.Text.NotInstalled);
                    break;
                case Phase.Ready:
                    l.Add(Launcher.Text.Version(snap.Installed));
                    if (!string.IsNullOrEmpty(snap.Offer))
                        l.Add(Launcher.Text.UpdateAvailable(snap.Offer, snap.OfferBytes));
                    break;
                case Phase.Loading:
                    int pct = snap.Total > 0 ? (int)(snap.Done * 100 / snap.Total) : 0;
                    l.Add(snap.DiskError ? Launcher.Text.DiskError(pct)
                        : snap.WaitingNet ? Launcher.Text.NoNet(pct)
                        : snap.Paused ? Launcher.Text.Paused(pct)
                        : Launcher.Text.Downloading(snap.Target, pct));
                    l.Add(Launcher.Text.Done(snap.Done, snap.Total, snap.Speed));
                    l.Add(Launcher.Text.Left(snap.Total - snap.Done, snap.Speed));
                    break;
                case Phase.WaitQuit:
                    l.Add(Launcher.Text.AfterQuit(snap.Target));
                    break;
                case Phase.Applying:
                    l.Add(Launcher.Text.Applying(snap.Target));
                    break;
            }
            if (snap.Sending > 0) l.Add(Launcher.Text.SendingLogs);
            if (!string.IsNullOrEmpty(snap.SentNote)) l.Add(snap.SentNote);
            l.Add(Launcher.Text.LauncherVersion(Stamp.Version));
            return l;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Frame i of the logo is the cell at y = i * LogoH of the vertical strip.
            g.DrawImage(Art.Logo, new Rectangle(24, 24, Art.LogoW, Art.LogoH),
                new Rectangle(0, frame % Art.LogoFrames * Art.LogoH, Art.LogoW, Art.LogoH), GraphicsUnit.Pixel);
            // Each robot walks Stride pixels a frame along the bottom, through its N cells on row Y,
            // and comes back in from the left.
            foreach (RobotKind k in Art.Kinds)
            {
                int x = (int)(frame * k.Stride) % (ClientSize.Width + k.W) - k.W;
                g.DrawImage(Art.Robots, new Rectangle(x, ClientSize.Height - k.H, k.W, k.H),
                    new Rectangle(frame % k.N * k.W, k.Y, k.W, k.H), GraphicsUnit.Pixel);
            }
            int y = 72;
            Font f = big;
            using (var b = new SolidBrush(ForeColor))
                foreach (string line in Lines())
                {
                    g.DrawString(line, f, b, 24, y);
                    // Font.Height fails under Mono for a font from a private collection.
                    y += (int)(f.Size * 1.5f);
                    f = small;
                }
        }
    }
}
