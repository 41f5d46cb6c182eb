/*
 * Keeps one ODBC connection (SQLite through the SQLite3 ODBC driver; OLE DB and Jet do not run
 * here), built from a caller's source text, and answers queries on it in
 * three ways. It fills named tables in a shared DataSet, counts rows by reading them all, or
 * copies rows into a one-based grid of strings that is read back by column and row. The grid and
 * its row count are replaced on every LoadGrid, so GetCell, GetRowCount, FillListBox and
 * QueryScalar work on whatever the last LoadGrid stored. Connect must run before any query. Caught
 * errors are shown in a message box only when ShowErrors is set, and otherwise the methods return
 * 0 or a default. Connect creates the tables of schema.sql (built into the program) when they are
 * missing. CountRows, LoadGrid and ExecuteStatement take the values of their SQL's ? markers.
 */
using System;
using System.Text;
using System.Data.Odbc;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Collections 
{
internal partial class OleDbStore
{  
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object LoadResource(int id)
    {
        return Lookup.StringResources.GetString(id);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConcatStrings(object first, object second, object third)
    {
        // string.Concat treats a null part as empty, so a null part simply drops out of the
        // result.
        return string.Concat((string)first, (string)second, (string)third);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetConnectionString(object connection, object connectionString)
    {
        ((System.Data.Common.DbConnection)connection).ConnectionString = (string)connectionString;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void OpenConnection(object connection)
    {
        ((System.Data.Common.DbConnection)connection).Open();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void CloseConnection(object connection)
    {
        ((System.Data.Common.DbConnection)connection).Close();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetSelectCommand(object adapter, object command)
    {
        ((OdbcDataAdapter)adapter).SelectCommand = (OdbcCommand)command;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetTables(object dataSet)
    {
        return ((System.Data.DataSet)dataSet).Tables;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object AddTable(object tables, object tableName)
    {
        // Throws DuplicateNameException if the DataSet already has a table with this name.
        return ((System.Data.DataTableCollection)tables).Add((string)tableName);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int FillDataSet(object adapter, object dataSet, object tableName)
    {
        // Returns the number of rows added to the named table.
        return ((System.Data.Common.DbDataAdapter)adapter).Fill((System.Data.DataSet)dataSet, (string)tableName);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object RunReader(object command)
    {
        return ((OdbcCommand)command).ExecuteReader();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool ReadRow(object reader)
    {
        // A reader starts before the first row; each call moves one row on and returns false once
        // past the last.
        return ((System.Data.Common.DbDataReader)reader).Read();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void CloseReader(object reader)
    {
        ((System.Data.Common.DbDataReader)reader).Close();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool ReaderHasRows(object reader)
    {
        // Reports whether any row exists without moving the reader.
        return ((System.Data.Common.DbDataReader)reader).HasRows;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetReaderValue(object reader, int ordinal)
    {
        return ((System.Data.Common.DbDataReader)reader).GetValue(ordinal);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ToText(object value)
    {
        // Null and DBNull both become an empty string.
        return System.Convert.ToString(value);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetErrorMessage(object exception)
    {
        return ((System.Exception)exception).Message;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static System.Windows.Forms.DialogResult ShowMessage(object text)
    {
        return System.Windows.Forms.MessageBox.Show((string)text);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int RunNonQuery(object command)
    {
        // Returns the rows affected by INSERT, UPDATE and DELETE, and -1 for other statements.
        return ((System.Data.Common.DbCommand)command).ExecuteNonQuery();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetItems(object listBox)
    {
        return ((System.Windows.Forms.ListBox)listBox).Items;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int AddItem(object items, object item)
    {
        return ((System.Windows.Forms.ListBox.ObjectCollection)items).Add(item);
    }

    /// <summary>
    /// Values fill the statement's ? markers in order.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object NewCommand(object sql, object connection, object[] values)
    {
        OdbcCommand command = new OdbcCommand((string)sql, (OdbcConnection)connection);
        foreach (object value in values)
        {
            command.Parameters.AddWithValue(string.Empty, value);
        }
        return command;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ReadSchema()
    {
        return new StreamReader(typeof(OleDbStore).Assembly.GetManifestResourceStream("Collections.schema.sql")).ReadToEnd();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void InitializeLibrary()
    {
        Startup.StartupHelper.Initialize();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void InitializeInstance(object instance)
    {
        Startup.StartupHelper.PrepareForm(instance);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static void SetArrayValue(object array, int column, int row, object value)
    {
        ((string[,])array)[column, row] = (string)value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object GetArrayValue(object array, int column, int row)
    {
        return ((string[,])array)[column, row];
    }

	/// <summary>
	/// String grid indexed as [column, row]; index 0 in both dimensions is never written, so data
	/// sits in columns 1 through columns and rows 1 through maxRows.
	/// </summary>
	protected object Cells;
    /// <summary>
    /// Rows stored by the last LoadGrid; it also serves as the one-based index of the row being
    /// written.
    /// </summary>
    protected int RowCount;    
    /// <summary>
    /// The single OdbcConnection that every command in this class runs on.
    /// </summary>
    public object Connection;
    /// <summary>
    /// A DataSet that keeps all tables added by FillTable across calls.
    /// </summary>
    public object Results;
    public object Adapter;

    /// <summary>
    /// When false, caught exceptions are dropped silently; CountRows swallows reading errors
    /// regardless of this flag.
    /// </summary>
    public bool ShowErrors;

    /// <summary>
    /// The source that FormSendMail and FormArchive pass to Connect: the SQLite file
    /// Portable_Data/archive.db next to the program. Connect puts it between strings 15448 and
    /// 15542; with the stand-in string table (each string is its number) it starts with "=" and
    /// ends with a key of its own so that the whole stays a list of key=value pairs.
    /// </summary>
    public static string DataSource = "=;Driver=SQLite3;Database=" + Path.Combine(Application.StartupPath, "Portable_Data", "archive.db") + ";Source=";
	
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Connect(string source)
    {
        // The caller's text is placed between two resource strings to form the full connection
        // string, unchanged in the middle.
        source = (string)ConcatStrings(LoadResource(15448), source, LoadResource(15542));
        SetConnectionString(Connection, source);                 
        // Nothing here catches a failure; setting the string or opening on a connection that is
        // already open throws InvalidOperationException.
        OpenConnection(Connection);
        // Creates the tables the program uses when the database is new.
        foreach (string statement in ((string)ReadSchema()).Split(';'))
        {
            if (statement.Trim().Length > 0)
            {
                ExecuteCommand(statement);
            }
        }
    }				

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Disconnect()
    {
        CloseConnection(Connection);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void FillTable(string sql, string tableName)
    {
        OdbcDataAdapter adapter = new OdbcDataAdapter();
        OdbcCommand command = new OdbcCommand(sql, (OdbcConnection)Connection);               
        SetSelectCommand(adapter, command);
        // The table must exist before Fill so that Fill loads into it by name; a second call with
        // the same name throws DuplicateNameException here.
        AddTable(GetTables(Results), tableName);
        FillDataSet(adapter, Results, tableName);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public int CountRows(string sql, params object[] values)
    {
        // ExecuteReader sits outside the try, so a bad query throws to the caller; only errors
        // while reading are swallowed, and the count of rows read so far is returned.
        OdbcDataReader reader = (OdbcDataReader)RunReader(NewCommand(sql, Connection, values));                  
        int count = 0;                    
        try
        {
            while(ReadRow(reader))
            {
	            count++;
            }
        }
        catch
        {
        }
        CloseReader(reader);
        return count;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public int LoadGrid(string sql, int columns, int maxRows, params object[] values)
    {    
        OdbcDataReader reader = default(OdbcDataReader);
        int column = default(int);        
        RowCount = 0;                          
        // Both grid dimensions get one extra slot for the unused index 0: LoadGrid(sql, 2, 10)
        // allocates [3, 11].
        maxRows++;                    
        Cells = new string[(columns+1), maxRows];                      
        try
        {                    
            RowCount = 0;
            reader = (OdbcDataReader)RunReader(NewCommand(sql, Connection, values));                     
            if (ReaderHasRows(reader))
            {
                // The grid holds maxRows rows; rows beyond them are left unread.
                while (RowCount < maxRows - 1 && ReadRow(reader))
                {
                    RowCount++;                    
                    for (column = 0; column < columns; column++)
                    {
                        // Reader column c, zero-based, is stored as text in grid column c+1 at row
                        // RowCount.
                        SetArrayValue(Cells, (column+1), RowCount, ToText(GetReaderValue(reader, column)));
                    }
                }
            }
            CloseReader(reader);
        }
        catch(Exception ex)
        {
            // Any exception ends the load early, and RowCount keeps the number of rows stored
            // before it; a reader opened before it is closed.
            if (reader != null)
            {
            CloseReader(reader);
            }
            if(ShowErrors)
            {
            ShowMessage(GetErrorMessage(ex));
            }
        }
        return RowCount;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public string GetCell(int column, int row)
    {
        // Column and row are one-based, matching the layout written by LoadGrid.
        return (string)GetArrayValue(Cells, column, row);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public int GetRowCount()
    {
        return RowCount;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public int ExecuteCommand(string sql)
    {
        try
        {
            return RunNonQuery(new OdbcCommand(sql, (OdbcConnection)Connection));
        }
        catch(Exception ex)
        {
            if(ShowErrors)
            {
            ShowMessage(GetErrorMessage(ex));
            }
        }
        // A failed command returns 0, the same value as a command that changed no rows.
        return 0;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public int ExecuteStatement(string sql, params object[] values)
    {
        try
        {
            return RunNonQuery(NewCommand(sql, Connection, values));
        }
        catch(Exception ex)
        {
            if(ShowErrors)
            {
            ShowMessage(GetErrorMessage(ex));
            }
        }
        return 0;
    }
		
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void FillListBox(ListBox listBox, int column)
    {
        // Appends rows 1 through GetRowCount() of the chosen grid column in order, without
        // clearing the list first; a RowCount of 0 adds nothing.
        for (int row = 1; row < (GetRowCount()+1); row++)
        {
            AddItem(GetItems(listBox), GetCell(column, row));    
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public string QueryScalar(string sql)
    {
        // Starts from the resource string with id 372 and keeps it when the query gives no row.
        string result = (string)LoadResource(372);    
        try
        {
            // Builds a one-column, one-row grid, so cell (1,1) is the first column of the first
            // row.
            if (LoadGrid(sql, 1, 1) > 0)
            {
            result = GetCell(1, 1);
            }
        }
        catch(Exception ex)
        {
            if(ShowErrors)
            {
            ShowMessage(GetErrorMessage(ex));
            }
        }
        return result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public OleDbStore()
    {
         InitializeLibrary();    
         // The connection has no connection string until Connect sets one.
         Connection = new OdbcConnection();         
         Results = new DataSet();         
         Adapter = new OdbcDataAdapter();         
         // Called last, after the connection, DataSet and adapter have all been created.
         InitializeInstance(this);         
    }

 }
}
