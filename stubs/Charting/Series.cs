// Stand-in for the chart renderer Mono lacks: a series and its points.
using System.Collections;
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class DataPoint
    {
        public object XValue { get; set; }
        public double YValue { get; set; }
        public string LegendText { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>One point per pair of x and y values, in order.</summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            var xs = xValue.GetEnumerator();
            var ys = yValues[0].GetEnumerator();
            // Only the first y list is used, whereas the real method gives each point one y value
            // per list.
            while (xs.MoveNext() && ys.MoveNext())
                Add(new DataPoint { XValue = xs.Current, YValue = Convert.ToDouble(ys.Current) });
        }
    }

    public class Series
    {
        public Series() { }
        public Series(string name) { Name = name; }

        public string Name { get; set; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public string LegendText { get; set; }
        public string AxisLabel { get; set; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; } = 5;
        public bool IsValueShownAsLabel { get; set; }
        public ChartValueType XValueType { get; set; }
        public ChartValueType YValueType { get; set; }
        public string XValueMember { get; set; }
        public string YValueMembers { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class SeriesCollection : NamedCollection<Series>
    {
        internal SeriesCollection() : base(p => p.Name) { }

        public Series Add(string name)
        {
            var s = new Series(name);
            Add(s);
            return s;
        }
    }
}
