// Stand-in for LINQ to SQL's mapping attributes (System.Data.Linq.Mapping): the members 005_ModelData uses.
using System;

namespace System.Data.Linq.Mapping
{
    /// <summary>Names the table a class is stored in.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>Names the column a property is stored in, and whether it is the key.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ColumnAttribute : Attribute
    {
        public string Name { get; set; }
        public bool IsPrimaryKey { get; set; }
    }
}
