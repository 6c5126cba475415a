// Stand-in for the Grid++Report 6 report engine (COM type library gregn6Lib): recordset, parameters and printer settings; preview and print fetch the records and print reports its end, nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;

namespace gregn6Lib
{
    public interface IGRField
    {
        string Name { get; }
        string RunningDBField { get; }
        object Value { get; set; }
    }

    public interface IGRFields : IEnumerable
    {
        int Count { get; }
    }

    public interface IGRRecordset
    {
        IGRFields Fields { get; }
        void Append();
        void Post();
    }

    public interface IGRDetailGrid
    {
        IGRRecordset Recordset { get; }
    }

    public interface IGridppReport
    {
        IGRDetailGrid DetailGrid { get; }
    }

    public enum GRPaperOrientation
    {
        grpoPortrait,
        grpoLandscape
    }

    /// <summary>Paper and printer settings of a report.</summary>
    public class GRPrinter
    {
        public string PrinterName { get; set; }
        public string PaperName { get; set; }
        public double PaperLength { get; set; }
        public double PaperWidth { get; set; }
        public GRPaperOrientation PaperOrientation { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
        public double TopMargin { get; set; }
        public double BottomMargin { get; set; }
    }

    public class GRParameter
    {
        public string Name { get; internal set; }
        public string AsString { get; set; }
    }

    /// <summary>
    /// A report: recordset, parameters and printer settings. There is no rendering engine here:
    /// PrintPreview and Print only ask for the records (FetchRecord); Print then reports the end of
    /// the job (PrintEnd).
    /// </summary>
    public class GridppReport : IGridppReport, IGRDetailGrid
    {
        private GRRecordset recordset = new GRRecordset();
        private readonly List<GRParameter> parameters = new List<GRParameter>();

        public event Action FetchRecord;
        public event Action PrintEnd;

        public IGRDetailGrid DetailGrid { get { return this; } }

        IGRRecordset IGRDetailGrid.Recordset { get { return recordset; } }

        /// <summary>The recordset with its fields (the template's columns) and the posted rows.</summary>
        public GRRecordset Recordset { get { return recordset; } }

        public GRPrinter Printer { get; private set; } = new GRPrinter();

        public IReadOnlyList<GRParameter> Parameters { get { return parameters; } }

        /// <summary>Empties the report: fields, rows, parameters and paper settings.</summary>
        public void Clear()
        {
            string printerName = Printer.PrinterName;
            recordset = new GRRecordset();
            parameters.Clear();
            Printer = new GRPrinter { PrinterName = printerName };
        }

        public GRParameter AddParameter(string name)
        {
            GRParameter parameter = new GRParameter { Name = name };
            parameters.Add(parameter);
            return parameter;
        }

        public void PrintPreview(bool showModal)
        {
            FetchRecord?.Invoke();
        }

        public void Print(bool showPrintDialog)
        {
            FetchRecord?.Invoke();
            PrintEnd?.Invoke();
        }
    }

    public class GRRecordset : IGRRecordset, IGRFields
    {
        private readonly List<GRField> fields = new List<GRField>();
        private readonly List<object[]> rows = new List<object[]>();
        internal object[] current;

        public IGRFields Fields { get { return this; } }

        public int Count { get { return fields.Count; } }

        public IEnumerator GetEnumerator() { return fields.GetEnumerator(); }

        /// <summary>Rows posted so far, values in field order.</summary>
        public IReadOnlyList<object[]> Rows { get { return rows; } }

        /// <summary>Adds a field, as a report template defines one; it matches data columns by name.</summary>
        public IGRField AddField(string name)
        {
            GRField field = new GRField(this, fields.Count, name);
            fields.Add(field);
            return field;
        }

        public void Append()
        {
            current = new object[fields.Count];
        }

        public void Post()
        {
            if (current != null)
                rows.Add(current);
            current = null;
        }
    }

    public class GRField : IGRField
    {
        private readonly GRRecordset owner;
        private readonly int index;

        internal GRField(GRRecordset owner, int index, string name)
        {
            this.owner = owner;
            this.index = index;
            Name = name;
        }

        public string Name { get; private set; }

        public string RunningDBField { get { return Name; } }

        public object Value
        {
            get { return owner.current == null ? null : owner.current[index]; }
            set
            {
                if (owner.current == null)
                    throw new System.InvalidOperationException("Append must be called before a field value is set.");
                owner.current[index] = value;
            }
        }
    }
}
