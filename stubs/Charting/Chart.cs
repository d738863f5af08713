// Stand-in for the chart renderer Mono lacks (Mono's Chart throws NotImplementedException in
// BeginInit and ChartAreas.Add). A plain control: it binds points from DataSource and draws line
// series as lines, pie/doughnut series as slices and the rest as bars.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control, ISupportInitialize
    {
        static readonly Color[] Palette = { Color.SteelBlue, Color.DarkOrange, Color.SeaGreen, Color.Firebrick, Color.MediumPurple, Color.Goldenrod };

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            ChartAreas = new NamedCollection<ChartArea>(p => p.Name);
            Legends = new NamedCollection<Legend>(p => p.Name);
            Titles = new NamedCollection<Title>(p => p.Name);
            Series = new SeriesCollection { Changed = Invalidate };
        }

        public NamedCollection<ChartArea> ChartAreas { get; }
        public NamedCollection<Legend> Legends { get; }
        public NamedCollection<Title> Titles { get; }
        public SeriesCollection Series { get; }
        public object DataSource { get; set; }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        /// <summary>
        /// Fills each series' points from DataSource: x from XValueMember, y from the first of
        /// YValueMembers, one point per item.
        /// </summary>
        public void DataBind()
        {
            IEnumerable items = DataSource is IListSource ls ? ls.GetList() : DataSource as IEnumerable;
            var rows = items == null ? new List<object>() : items.Cast<object>().ToList();
            foreach (var s in Series)
            {
                s.Points.Clear();
                if (string.IsNullOrEmpty(s.YValueMembers)) continue;
                string y = s.YValueMembers.Split(',')[0].Trim();
                foreach (var row in rows)
                {
                    var props = TypeDescriptor.GetProperties(row);
                    object xv = string.IsNullOrEmpty(s.XValueMember) ? null : props[s.XValueMember]?.GetValue(row);
                    object yv = props[y]?.GetValue(row);
                    // A null or DBNull y becomes 0 here, whereas the real chart marks such a point
                    // as empty.
                    s.Points.Add(new DataPoint { XValue = xv, YValue = yv == null || yv is DBNull ? 0 : Convert.ToDouble(yv) });
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            var font = Font;
            var area = new Rectangle(ClientRectangle.Left + 4, ClientRectangle.Top + 4, ClientRectangle.Width - 8, ClientRectangle.Height - 8);
            foreach (var t in Titles.Where(p => !string.IsNullOrEmpty(p.Text)))
            {
                var sz = g.MeasureString(t.Text, font);
                g.DrawString(t.Text, font, Brushes.Black, area.Left + (area.Width - sz.Width) / 2, area.Top);
                area = new Rectangle(area.Left, area.Top + (int)sz.Height + 2, area.Width, area.Height - (int)sz.Height - 2);
            }

            // Legend on the right: one entry per series, or per point for pie and doughnut.
            var pie = Series.Where(p => p.ChartType == SeriesChartType.Pie || p.ChartType == SeriesChartType.Doughnut).ToList();
            var entries = new List<string>();
            foreach (var s in Series)
                if (pie.Contains(s)) entries.AddRange(s.Points.Select(p => p.LegendText ?? Convert.ToString(p.XValue)));
                else entries.Add(s.LegendText ?? s.Name);
            if (Legends.Count > 0 && entries.Count > 0)
            {
                int w = (int)entries.Max(p => g.MeasureString(p ?? "", font).Width) + 18;
                for (int i = 0; i < entries.Count; i++)
                {
                    int y = area.Top + i * (font.Height + 2);
                    using (var b = new SolidBrush(Palette[i % Palette.Length])) g.FillRectangle(b, area.Right - w, y + 2, 10, font.Height - 4);
                    g.DrawString(entries[i] ?? "", font, Brushes.Black, area.Right - w + 14, y);
                }
                area = new Rectangle(area.Left, area.Top, Math.Max(10, area.Width - w - 4), area.Height);
            }
            if (area.Width < 20 || area.Height < 20) return;

            // Series.ChartArea is ignored here, so all series share one plot. When any series is
            // pie or doughnut, only the first of those is drawn. The real Chart draws each series
            // in its own named area.
            if (pie.Count > 0)
            {
                DrawPie(g, area, pie[0]);
                return;
            }
            DrawXY(g, area, font);
        }

        void DrawPie(Graphics g, Rectangle area, Series s)
        {
            double total = s.Points.Sum(p => Math.Max(0, p.YValue));
            int d = Math.Min(area.Width, area.Height);
            var r = new Rectangle(area.Left + (area.Width - d) / 2, area.Top + (area.Height - d) / 2, d, d);
            float start = -90;
            for (int i = 0; i < s.Points.Count; i++)
            {
                float sweep = total > 0 ? (float)(360 * Math.Max(0, s.Points[i].YValue) / total) : 0;
                using (var b = new SolidBrush(Palette[i % Palette.Length])) if (sweep > 0) g.FillPie(b, r, start, sweep);
                if (s.IsValueShownAsLabel && sweep > 0)
                {
                    double mid = (start + sweep / 2) * Math.PI / 180;
                    g.DrawString(s.Points[i].YValue.ToString(), s.Font, Brushes.Black, (float)(r.Left + d / 2 + Math.Cos(mid) * d / 3) - 6, (float)(r.Top + d / 2 + Math.Sin(mid) * d / 3) - 6);
                }
                start += sweep;
            }
            if (s.ChartType == SeriesChartType.Doughnut)
                using (var b = new SolidBrush(BackColor)) g.FillEllipse(b, r.Left + d / 4, r.Top + d / 4, d / 2, d / 2);
        }

        void DrawXY(Graphics g, Rectangle area, Font font)
        {
            int n = Series.Count == 0 ? 0 : Series.Max(p => p.Points.Count);
            double max = Series.SelectMany(p => p.Points).Select(p => p.YValue).DefaultIfEmpty(0).Max();
            if (max <= 0) max = 1;
            int labelW = (int)g.MeasureString(max.ToString("0"), font).Width + 4;
            var plot = new Rectangle(area.Left + labelW, area.Top + 4, area.Width - labelW - 4, area.Height - font.Height - 8);
            if (plot.Width < 10 || plot.Height < 10) return;
            g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawString(max.ToString("0"), font, Brushes.Black, area.Left, plot.Top - font.Height / 2);
            g.DrawString("0", font, Brushes.Black, area.Left, plot.Bottom - font.Height / 2);
            if (n == 0) return;
            var first = Series.First(p => p.Points.Count == n);
            g.DrawString(Label(first.Points[0].XValue), font, Brushes.Black, plot.Left, plot.Bottom + 2);
            string lastX = Label(first.Points[n - 1].XValue);
            g.DrawString(lastX, font, Brushes.Black, plot.Right - g.MeasureString(lastX, font).Width, plot.Bottom + 2);

            // Points are spaced by index, ignoring their x values. The real chart places numeric
            // and date x values by value unless IsXValueIndexed is set.
            float step = n > 1 ? plot.Width / (float)(n - 1) : 0;
            for (int si = 0; si < Series.Count; si++)
            {
                var s = Series[si];
                var pts = s.Points.Select((p, i) => new PointF(plot.Left + (n > 1 ? i * step : plot.Width / 2f), (float)(plot.Bottom - p.YValue / max * plot.Height))).ToArray();
                using (var pen = new Pen(Palette[si % Palette.Length], 2))
                using (var brush = new SolidBrush(Palette[si % Palette.Length]))
                {
                    if (s.ChartType == SeriesChartType.Line || s.ChartType == SeriesChartType.Point)
                    {
                        if (s.ChartType == SeriesChartType.Line && pts.Length > 1) g.DrawLines(pen, pts);
                        if (s.MarkerStyle != MarkerStyle.None || s.ChartType == SeriesChartType.Point)
                            foreach (var p in pts) g.FillEllipse(brush, p.X - s.MarkerSize / 2f, p.Y - s.MarkerSize / 2f, s.MarkerSize, s.MarkerSize);
                    }
                    else
                    {
                        float bw = Math.Max(2, (n > 1 ? step : plot.Width) / (Series.Count + 1));
                        foreach (var p in pts) g.FillRectangle(brush, p.X - bw * Series.Count / 2 + si * bw, p.Y, bw, plot.Bottom - p.Y);
                    }
                    if (s.IsValueShownAsLabel)
                        for (int i = 0; i < pts.Length; i++)
                            if (s.Points[i].YValue != 0) g.DrawString(s.Points[i].YValue.ToString(), s.Font, Brushes.Black, pts[i].X, pts[i].Y - s.Font.Height);
                }
            }
        }

        static string Label(object x)
        {
            return x is DateTime d ? d.ToString("g") : Convert.ToString(x);
        }
    }
}
