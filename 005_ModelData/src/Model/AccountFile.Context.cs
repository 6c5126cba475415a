/*
 * Maps one row of the account_file table and, through Newtonsoft.Json attributes, one JSON object
 * with camel-case keys. Each setter skips equal values and otherwise calls MvvmLight's
 * ObservableObject.Set, which stores the field and raises PropertyChanged under the name it is
 * given. No ColumnAttribute names a Storage field, so LINQ to SQL reads and writes rows through
 * these property accessors, and loading a row runs the setters.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using Newtonsoft.Json;
using ModelData.Tools;




namespace ModelData.Model
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System;
	
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="account_file")]
	public sealed class AccountFile : GalaSoft.MvvmLight.ObservableObject
	{
		
		private long _id;
		
		private string _serId;
		
		private string _byteData;
		
		private long _fileType;
		
		private long _fileSize;
		
		private long _useArea;
		
		private System.DateTime _uploadTime;
		
		private long _isDeleted;
		
		private string _anchor;
		
		public AccountFile()
		{
		}
		
		/// <summary>
		/// This is the local primary key and is kept out of JSON. The JSON key id carries SerId
		/// instead, so an object built from JSON leaves ID at 0 until code sets it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="id", IsPrimaryKey=true)]
        [JsonIgnore()]
		public long ID
		{
			get
			{
				return this._id;
			}
			set
			{
                if ((this._id != value))
				{
                    // The string passed to Set must match the property name exactly, or
                    // PropertyChanged reports the wrong member to listeners. The same holds for
                    // every setter below.
                    this.Set("ID", ref this._id, value);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ser_id")]
        [JsonProperty("id")]
		public string SerId
		{
			get
			{
				return this._serId;
			}
			set
			{
                if ((this._serId != value))
				{
                    this.Set("SerId", ref this._serId, value);
				}
			}
		}
		
		/// <summary>
		/// Held as a string both in the byte_data column and in JSON; nothing here encodes or
		/// decodes it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="byte_data")]
        [JsonProperty("byteData")]
		public string ByteData
		{
			get
			{
				return this._byteData;
			}
			set
			{
                if ((this._byteData != value))
				{
                    this.Set("ByteData", ref this._byteData, value);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="file_type")]
        [JsonProperty("fileType")]
		public long FileType
		{
			get
			{
				return this._fileType;
			}
			set
			{
                if ((this._fileType != value))
				{
                    this.Set("FileType", ref this._fileType, value);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="file_size")]
        [JsonProperty("fileSize")]
		public long FileSize
		{
			get
			{
				return this._fileSize;
			}
			set
			{
                if ((this._fileSize != value))
				{
                    this.Set("FileSize", ref this._fileSize, value);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="use_area")]
        [JsonProperty("useArea")]
		public long UseArea
		{
			get
			{
				return this._useArea;
			}
			set
			{
                if ((this._useArea != value))
				{
                    this.Set("UseArea", ref this._useArea, value);
				}
			}
		}
		
		/// <summary>
		/// CustomDateTimeConverter writes and reads this as yyyy-MM-dd HH:mm:ss, so milliseconds
		/// and DateTimeKind do not survive a JSON round trip. An unset value stays
		/// DateTime.MinValue and is still written, since a DateTime is never null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="upload_time")]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [JsonProperty("uploadTime")]
		public System.DateTime UploadTime
		{
			get
			{
				return this._uploadTime;
			}
			set
			{
                if ((this._uploadTime != value))
				{
                    this.Set("UploadTime", ref this._uploadTime, value);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="is_deleted")]
        [JsonProperty("isDeleted")]
		public long IsDeleted
		{
			get
			{
				return this._isDeleted;
			}
			set
			{
                if ((this._isDeleted != value))
				{
                    this.Set("IsDeleted", ref this._isDeleted, value);
				}
			}
		}
		
		/// <summary>
		/// Unlike the anchor of the other account tables, this one is a plain string with no date
		/// converter.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="anchor")]
        [JsonProperty("anchor")]
		public string Anchor
		{
			get
			{
				return this._anchor;
			}
			set
			{
                if ((this._anchor != value))
				{
                    this.Set("Anchor", ref this._anchor, value);
				}
			}
		}
	}
}
