/*
 * Defines twenty-four row classes for the framework's data tables, each with the same five integer
 * columns parsed in the same way. ParseDataRow passes the row text to XUtil.Split, which cuts it
 * at tab characters. It then reads the pieces left to right through XUtil.Get<int>, advancing one
 * shared index so each column takes the next piece. Setters are private, so ParseDataRow is the
 * only code here that writes a row, and until it runs every property reads 0. A cell that fails to
 * convert becomes 0, while a missing cell throws.
 */
namespace CALMENO
{
    /// <summary>
    /// Row type whose columns, in text order, are Id, ItemID, Count, MaxCount and Weight; every
    /// other row class here repeats this layout and parsing.
    /// </summary>
    public class DRA120000 : GameFramework.DataTable.IDataRow
    {
        public DRA120000()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA120000>();
        }

        /// <summary>
        /// Worked example: "7\t1001\t2\t5\t30" splits into five pieces, and the reads in turn give
        /// Id 7, ItemID 1001, Count 2, MaxCount 5 and Weight 30.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type with the same five integer columns and the same parsing steps as DRA120000.
    /// </summary>
    public class DRA120001 : GameFramework.DataTable.IDataRow
    {
        public DRA120001()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA120001>();
        }

        public void ParseDataRow(string dataRowText)
        {
            // For null or empty text, Split returns a zero-length array, so the Id read of s[0]
            // throws IndexOutOfRangeException before any property is touched.
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Another row type of the shared five-column layout; only its type name differs.
    /// </summary>
    public class DRA120002 : GameFramework.DataTable.IDataRow
    {
        public DRA120002()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA120002>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            // Pieces past the fifth are never read, so "1\t2\t3\t4\t5\t99" parses exactly like the
            // five-piece row and the 99 is ignored.
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type following the shared layout, with Id first and Weight last.
    /// </summary>
    public class DRA120003 : GameFramework.DataTable.IDataRow
    {
        public DRA120003()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA120003>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            // A short row fails partway: "1\t2\t3" sets Id, ItemID and Count to 1, 2 and 3, then
            // this read of s[3] throws IndexOutOfRangeException, and MaxCount and Weight keep
            // their earlier values.
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type sharing the five-column layout and its parsing rules.
    /// </summary>
    public class DRA120004 : GameFramework.DataTable.IDataRow
    {
        public DRA120004()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA120004>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            // Get<int> catches conversion errors and returns 0, so cells such as "abc", "1.5" or
            // "" all store 0; a stored 0 may be a real value or a cell that failed.
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            // Count's cell is read third: "2" gives 2, while "two" gives 0.
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type with the shared column order Id, ItemID, Count, MaxCount, Weight.
    /// </summary>
    public class DRA120005 : GameFramework.DataTable.IDataRow
    {
        public DRA120005()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA120005>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            // Empty cells between tabs still take a slot: in "4\t\t6\t8\t9" the second piece is
            // "", so ItemID becomes 0 while Count stays aligned at 6.
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type using the shared layout, in which all five values are 32-bit ints.
    /// </summary>
    public class DRA120006 : GameFramework.DataTable.IDataRow
    {
        public DRA120006()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA120006>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            // A negative id cell such as "-12" is kept as -12; no sign check is made.
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            // Text outside the int range, such as "3000000000" in the Weight cell, overflows
            // during conversion; Get catches that and Weight becomes 0.
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type with the shared five integer columns.
    /// </summary>
    public class DRA120007 : GameFramework.DataTable.IDataRow
    {
        public DRA120007()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA120007>();
        }

        public void ParseDataRow(string dataRowText)
        {
            // Each piece converts through Convert.ChangeType with the current culture, which
            // accepts a leading sign and surrounding white space, so a cell " -3 " stores -3.
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type parsed the same way as the others in this namespace.
    /// </summary>
    public class DRA120008 : GameFramework.DataTable.IDataRow
    {
        public DRA120008()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA120008>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            // The shared index is post-incremented inside each read, so the order of the five
            // statements below fixes which text column feeds which property; swapping two lines
            // swaps their columns.
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type of the shared layout.
    /// </summary>
    public class DRA121000 : GameFramework.DataTable.IDataRow
    {
        public DRA121000()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA121000>();
        }

        /// <summary>
        /// Parsing the same object again overwrites all five properties from the new text; values
        /// from the earlier row remain only in properties that a throwing call never reached.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            // Id reads s[0] and moves index to 1, ready for ItemID.
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type with the shared columns and parsing.
    /// </summary>
    public class DRA121001 : GameFramework.DataTable.IDataRow
    {
        public DRA121001()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Builds an int-keyed Dictionary of this row type and drops it at once; it touches no
        /// member, so it has no effect on parsed values.
        /// </summary>
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA121001>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type of the shared five-column form.
    /// </summary>
    public class DRA121002 : GameFramework.DataTable.IDataRow
    {
        /// <summary>
        /// The constructor sets nothing, so before ParseDataRow runs, Id and every other column
        /// read 0.
        /// </summary>
        public DRA121002()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        /// <summary>
        /// ItemID is taken from the second tab-separated piece.
        /// </summary>
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA121002>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type with the shared Id, ItemID, Count, MaxCount, Weight order.
    /// </summary>
    public class DRA121003 : GameFramework.DataTable.IDataRow
    {
        public DRA121003()
        {
        }

        /// <summary>
        /// Id is whatever the first piece converts to; nothing in this class checks it for
        /// uniqueness or for being nonzero.
        /// </summary>
        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA121003>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            // ItemID is stored as a plain integer; this class does not look it up anywhere.
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type sharing the layout above.
    /// </summary>
    public class DRA121004 : GameFramework.DataTable.IDataRow
    {
        public DRA121004()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA121004>();
        }

        public void ParseDataRow(string dataRowText)
        {
            // Split uses its default tab separator, so commas inside a row are not column breaks:
            // a first cell "1,2" fails integer conversion and Id becomes 0.
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type of the shared five integer columns.
    /// </summary>
    public class DRA121005 : GameFramework.DataTable.IDataRow
    {
        public DRA121005()
        {
        }

        /// <summary>
        /// The five setters are private, so other code can read these values but only ParseDataRow
        /// changes them.
        /// </summary>
        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA121005>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type sharing the parsing steps of its neighbours.
    /// </summary>
    public class DRA121006 : GameFramework.DataTable.IDataRow
    {
        public DRA121006()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Count and MaxCount are stored exactly as read; parsing never checks that Count is at
        /// most MaxCount or that either is positive.
        /// </summary>
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA121006>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type with the shared five columns.
    /// </summary>
    public class DRA121007 : GameFramework.DataTable.IDataRow
    {
        public DRA121007()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Weight is kept as given, including 0 or negative numbers; no range is enforced here.
        /// </summary>
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA121007>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type using the shared layout.
    /// </summary>
    public class DRA121008 : GameFramework.DataTable.IDataRow
    {
        public DRA121008()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA121008>();
        }

        public void ParseDataRow(string dataRowText)
        {
            // White space alone is not empty to Split: "   " yields one piece, Id converts it to 0
            // through the caught FormatException, and the ItemID read of s[1] then throws.
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type with the shared columns, parsed the same way.
    /// </summary>
    public class DRA250001 : GameFramework.DataTable.IDataRow
    {
        public DRA250001()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA250001>();
        }

        public void ParseDataRow(string dataRowText)
        {
            // A trailing tab adds an empty sixth piece that is never read, and a carriage return
            // left on the last cell, as in "30\r", counts as trailing white space and still parses
            // to 30.
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type sharing the five-column layout.
    /// </summary>
    public class DRA250002 : GameFramework.DataTable.IDataRow
    {
        public DRA250002()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA250002>();
        }

        public void ParseDataRow(string dataRowText)
        {
            // A bad cell does not stop later reads: "5\tx\t2\t9\t1" gives Id 5, ItemID 0, Count 2,
            // MaxCount 9 and Weight 1.
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type with the shared integer columns.
    /// </summary>
    public class DRA360010 : GameFramework.DataTable.IDataRow
    {
        public DRA360010()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA360010>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            // Integer conversion allows a plus sign and leading zeros but no decimal point: "+8"
            // and "008" both give 8, while "2.0" gives 0.
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type of the same layout.
    /// </summary>
    public class DRA360011 : GameFramework.DataTable.IDataRow
    {
        public DRA360011()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA360011>();
        }

        public void ParseDataRow(string dataRowText)
        {
            // The variables s and index are locals, so each call starts again at the first piece
            // and no parsing state is kept between rows.
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            // A row with a single piece sets only Id, then throws at the ItemID read.
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Row type sharing the columns and parsing above.
    /// </summary>
    public class DRA360012 : GameFramework.DataTable.IDataRow
    {
        public DRA360012()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA360012>();
        }

        /// <summary>
        /// The method returns nothing and reports no error for bad cells; the only failure a caller
        /// sees is IndexOutOfRangeException when fewer than five pieces exist.
        /// </summary>
        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }

    /// <summary>
    /// Last row type of the shared five-column layout.
    /// </summary>
    public class DRA360020 : GameFramework.DataTable.IDataRow
    {
        public DRA360020()
        {
        }

        public int Id
        {
            get;
            private set;
        }
        
        public int ItemID
        {
            get;
            private set;
        }
        
        public int Count
        {
            get;
            private set;
        }
        
        public int MaxCount
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Weight is filled last, from the fifth piece; if that piece is absent, the other four
        /// columns are already set when the read throws.
        /// </summary>
        public int Weight
        {
            get;
            private set;
        }
        
        private void AvoidJIT()
        {
            new System.Collections.Generic.Dictionary<int, DRA360020>();
        }

        public void ParseDataRow(string dataRowText)
        {
            string[] s = XUtil.Split(dataRowText);
            int index = 0;
            
            Id = XUtil.Get<int>(s[index++]);
            ItemID = XUtil.Get<int>(s[index++]);
            Count = XUtil.Get<int>(s[index++]);
            MaxCount = XUtil.Get<int>(s[index++]);
            Weight = XUtil.Get<int>(s[index++]);
        }
    }
}
