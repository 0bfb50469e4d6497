// Stand-in for the ADODB COM library (ADO's Connection and Recordset), which cannot be had here. It is
// compiled into DorraRo.DataProviders beside the OleDb stand-in and runs its SQL there: a Recordset
// reads its rows at once, AbsolutePosition picks the first row of a page (1-based), and GetRows
// returns the rows from there as an array indexed [field, row], as ADO does.
using System;
using System.Data;
using System.Data.OleDb;

namespace ADODB
{
    public enum CursorTypeEnum
    {
        adOpenKeyset = 1
    }

    public enum LockTypeEnum
    {
        adLockReadOnly = 1
    }

    /// <summary>A record's position, counted from 1.</summary>
    public enum PositionEnum
    {
    }

    public interface Connection
    {
        void Open(string connectionString, string userId, string password, int options);

        void Close();
    }

    public interface Recordset
    {
        PositionEnum AbsolutePosition { get; set; }

        void Open(object source, object activeConnection, CursorTypeEnum cursorType, LockTypeEnum lockType, int options);

        object GetRows(int rows, object start, object fields);

        void Close();
    }

    public class ConnectionClass : Connection
    {
        internal OleDbConnection Connection { get; private set; }

        public void Open(string connectionString, string userId, string password, int options)
        {
            Connection = new OleDbConnection(connectionString);
            Connection.Open();
        }

        public void Close()
        {
            Connection.Close();
        }
    }

    public class RecordsetClass : Recordset
    {
        private DataTable _rows;
        private int _position;

        public PositionEnum AbsolutePosition
        {
            get { return (PositionEnum)(_position + 1); }
            set
            {
                int position = (int)value - 1;
                if (position < 0 || position >= _rows.Rows.Count)
                {
                    throw new ArgumentOutOfRangeException("AbsolutePosition", "Either BOF or EOF is True, or the current record has been deleted.");
                }
                _position = position;
            }
        }

        public void Open(object source, object activeConnection, CursorTypeEnum cursorType, LockTypeEnum lockType, int options)
        {
            _rows = new OleDbCommand((string)source, ((ConnectionClass)activeConnection).Connection).Fill();
            _position = 0;
        }

        public object GetRows(int rows, object start, object fields)
        {
            if (_position >= _rows.Rows.Count)
            {
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            }
            int count = Math.Min(rows < 0 ? int.MaxValue : rows, _rows.Rows.Count - _position);
            object[,] result = new object[_rows.Columns.Count, count];
            for (int row = 0; row < count; row++)
            {
                for (int field = 0; field < _rows.Columns.Count; field++)
                {
                    result[field, row] = _rows.Rows[_position + row][field];
                }
            }
            _position += count;
            return result;
        }

        public void Close()
        {
            _rows = null;
        }
    }
}
