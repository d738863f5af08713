// Stand-in for the chart renderer Mono lacks: chart areas, axes, legends and titles. They only
// hold what the manager sets; Chart draws plainly from them.
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Grid
    {
        public Color LineColor { get; set; } = Color.Gray;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public class Axis
    {
        public Grid MajorGrid { get; } = new Grid();
        public int LabelAutoFitMaxFontSize { get; set; } = 10;
        public int LabelAutoFitMinFontSize { get; set; } = 6;
        public DateTimeIntervalType IntervalType { get; set; }
    }

    public class ChartArea
    {
        public string Name { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class Legend
    {
        public string Name { get; set; }
    }

    public class Title
    {
        public string Name { get; set; }
        public string Text { get; set; }
    }

    /// <summary>A list of named chart elements, looked up by index or by name.</summary>
    public class NamedCollection<T> : Collection<T>
    {
        readonly Func<T, string> _name;
        internal Action Changed;

        internal NamedCollection(Func<T, string> name) { _name = name; }

        public T this[string name] { get { return this.FirstOrDefault(p => _name(p) == name); } }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }
}
