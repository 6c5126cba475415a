/*
 * Maps a row of the account_thing table to a change-notifying object that also serializes to JSON.
 * Column attributes and JSON attributes are set per property and do not cover the same members:
 * the local ID is stored but not sent, UserId is sent but not stored, and SerId travels as the
 * JSON key id. Every setter compares first and then calls MvvmLight's Set. The three dates share
 * CustomDateTimeConverter's whole-second format.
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
	
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="account_thing")]
	public sealed class AccountThing : GalaSoft.MvvmLight.ObservableObject
	{
		
		private long _id;
		
		private string _serId;
		
		private string _accountTitle;
		
		private long _isCurrentAccount;
		
		private string _totalMoney;
		
		private string _totalCount;
		
		private System.DateTime _accountDate;
		
		private string _thingContent;
		
		private System.DateTime _thingDate;
		
		private System.Nullable<long> _picId;
		
		private long _isDeleted;
		
		private long _syncStatus;
		
		private System.DateTime _anchor;
		
		private string _userId;
		
		public AccountThing()
		{
		}
		
		/// <summary>
		/// This is the local primary key and is JSON-ignored. An AccountThing read from JSON keeps
		/// ID 0, and its identity there comes only from SerId.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="account_title")]
        [JsonProperty("accountTitle")]
		public string AccountTitle
		{
			get
			{
				return this._accountTitle;
			}
			set
			{
                if ((this._accountTitle != value))
				{
                    this.Set("AccountTitle", ref this._accountTitle, value);
				}
			}
		}
		
		/// <summary>
		/// It is stored and sent as a long rather than a bool. This class accepts any number and
		/// does not compare it against other rows.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="is_current_account")]
        [JsonProperty("isCurrentAccount")]
		public long IsCurrentAccount
		{
			get
			{
				return this._isCurrentAccount;
			}
			set
			{
                if ((this._isCurrentAccount != value))
				{
                    this.Set("IsCurrentAccount", ref this._isCurrentAccount, value);
				}
			}
		}
		
		/// <summary>
		/// The totals are kept as text, like TotalCount below. This class does not compute them
		/// from AccountRecord rows and only holds what is assigned.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="total_money")]
        [JsonProperty("totalMoney")]
		public string TotalMoney
		{
			get
			{
				return this._totalMoney;
			}
			set
			{
                if ((this._totalMoney != value))
				{
                    this.Set("TotalMoney", ref this._totalMoney, value);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="total_count")]
        [JsonProperty("totalCount")]
		public string TotalCount
		{
			get
			{
				return this._totalCount;
			}
			set
			{
                if ((this._totalCount != value))
				{
                    this.Set("TotalCount", ref this._totalCount, value);
				}
			}
		}
		
		/// <summary>
		/// Like ThingDate and Anchor, this goes through CustomDateTimeConverter, so its JSON form
		/// is cut to whole seconds and an unset DateTime.MinValue is still written.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="account_date")]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [JsonProperty("accountDate")]
		public System.DateTime AccountDate
		{
			get
			{
				return this._accountDate;
			}
			set
			{
                if ((this._accountDate != value))
				{
                    this.Set("AccountDate", ref this._accountDate, value);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="thing_content")]
        [JsonProperty("thingContent")]
		public string ThingContent
		{
			get
			{
				return this._thingContent;
			}
			set
			{
                if ((this._thingContent != value))
				{
                    this.Set("ThingContent", ref this._thingContent, value);
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="thing_date")]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [JsonProperty("thingDate")]
		public System.DateTime ThingDate
		{
			get
			{
				return this._thingDate;
			}
			set
			{
                if ((this._thingDate != value))
				{
                    this.Set("ThingDate", ref this._thingDate, value);
				}
			}
		}
		
		/// <summary>
		/// This is the only Nullable&lt;long&gt; column in these models. Null maps to a NULL pic_id
		/// and to a JSON null. Lifted != treats null and 0 as different, so switching between them
		/// raises PropertyChanged.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="pic_id")]
        [JsonProperty("picId")]
		public System.Nullable<long> PicId
		{
			get
			{
				return this._picId;
			}
			set
			{
                if ((this._picId != value))
				{
                    this.Set("PicId", ref this._picId, value);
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="sync_status")]
        [JsonProperty("syncStatus")]
		public long SyncStatus
		{
			get
			{
				return this._syncStatus;
			}
			set
			{
                if ((this._syncStatus != value))
				{
                    this.Set("SyncStatus", ref this._syncStatus, value);
				}
			}
		}
		
		/// <summary>
		/// This anchor is a DateTime written by the shared converter, like AccountRecord's and
		/// unlike AccountFile's string anchor.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="anchor")]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [JsonProperty("anchor")]
		public System.DateTime Anchor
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
		
        /// <summary>
        /// It has a JSON name but no ColumnAttribute, so LINQ to SQL neither stores nor loads it.
        /// An AccountThing read from the table has it null until it is assigned.
        /// </summary>
        [JsonProperty("userId")]
		public string UserId
		{
			get
			{
				return this._userId;
			}
			set
			{
                if ((this._userId != value))
				{
                    this.Set("UserId", ref this._userId, value);
				}
			}
		}
	}
}
