/*
 * Maps a row of the account_record table and the matching JSON object, and adds members that live
 * only in memory. ColumnAttribute decides what LINQ to SQL stores, and JsonProperty and JsonIgnore
 * decide what Newtonsoft.Json sends. The two sets differ: the local numeric ids are stored but not
 * sent, and UserId is sent but not stored. MoneyDec, OrderField, ShowEffect and ShowOpacity have
 * no column and are excluded from JSON, so they only hold state on the instance. Every setter ends
 * in MvvmLight's Set, which raises PropertyChanged.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using Newtonsoft.Json;
using System.Windows.Media.Effects;
using ModelData.Tools;

namespace ModelData.Model
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    using System;

    [global::System.Data.Linq.Mapping.TableAttribute(Name = "account_record")]
    public sealed class AccountRecord : GalaSoft.MvvmLight.ObservableObject
    {

        private long _id;

        private string _serId;

        private long _thingId;

        private string _serThingId;

        private string _name;

        private string _money;

        private long _moneyDec;

        private string _gift;

        private string _phone;

        private string _moneyType;

        private string _adress;

        private System.DateTime _recordDate;

        private string _remark;

        private long _starLevel;

        private long _serialId;

        private long _isDeleted;

        private long _syncStatus;

        private System.DateTime _anchor;

        private string _userId;

        private string _orderField;

        private System.Windows.Media.Effects.Effect _showEffect;

        private double _showOpacity;

        public AccountRecord()
        {
        }

        /// <summary>
        /// This is the local primary key and is never written to JSON. The JSON key id maps to
        /// SerId, so a record built from JSON has ID 0.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "id", IsPrimaryKey = true)]
        [JsonIgnore()]
        public long ID
        {
            get
            {
                return this._id;
            }
            set
            {
                // The inequality test skips Set when the value is unchanged, so reassigning the
                // same value raises no PropertyChanged. Set also compares with
                // EqualityComparer<T>.Default itself before storing.
                if ((this._id != value))
                {
                    this.Set("ID", ref this._id, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "ser_id")]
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
        /// The numeric thing_id column is kept out of JSON. In JSON the thing is identified by the
        /// string SerThingId under the key thingId, so reading JSON never fills this field.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "thing_id")]
        [JsonIgnore()]
        public long ThingId
        {
            get
            {
                return this._thingId;
            }
            set
            {
                if ((this._thingId != value))
                {
                    this.Set("ThingId", ref this._thingId, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "ser_thing_id")]
        [JsonProperty("thingId")]
        public string SerThingId
        {
            get
            {
                return this._serThingId;
            }
            set
            {
                if ((this._serThingId != value))
                {
                    this.Set("SerThingId", ref this._serThingId, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "name")]
        [JsonProperty("name")]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if ((this._name != value))
                {
                    this.Set("Name", ref this._name, value);
                }
            }
        }

        /// <summary>
        /// The amount is kept as text in both the column and JSON. Nothing in this class parses it
        /// or keeps it in step with MoneyDec.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "money")]
        [JsonProperty("money")]
        public string Money
        {
            get
            {
                return this._money;
            }
            set
            {
                if ((this._money != value))
                {
                    this.Set("Money", ref this._money, value);
                }
            }
        }

        /// <summary>
        /// It has no ColumnAttribute and is JSON-ignored, so it is neither stored nor serialized.
        /// Its value lasts only as long as this instance and starts at 0.
        /// </summary>
        [JsonIgnore()]
        public long MoneyDec
        {
            get
            {
                return this._moneyDec;
            }
            set
            {
                if ((this._moneyDec != value))
                {
                    this.Set("MoneyDec", ref this._moneyDec, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "gift")]
        [JsonProperty("gift")]
        public string Gift
        {
            get
            {
                return this._gift;
            }
            set
            {
                if ((this._gift != value))
                {
                    this.Set("Gift", ref this._gift, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "phone")]
        [JsonProperty("phone")]
        public string Phone
        {
            get
            {
                return this._phone;
            }
            set
            {
                if ((this._phone != value))
                {
                    this.Set("Phone", ref this._phone, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "money_type")]
        [JsonProperty("moneyType")]
        public string MoneyType
        {
            get
            {
                return this._moneyType;
            }
            set
            {
                if ((this._moneyType != value))
                {
                    this.Set("MoneyType", ref this._moneyType, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "adress")]
        [JsonProperty("adress")]
        public string Adress
        {
            get
            {
                return this._adress;
            }
            set
            {
                if ((this._adress != value))
                {
                    this.Set("Adress", ref this._adress, value);
                }
            }
        }

        /// <summary>
        /// This goes through CustomDateTimeConverter, so a record carrying milliseconds loses them
        /// when it is written to JSON and read back.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "record_date")]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        [JsonProperty("recordDate")]
        public System.DateTime RecordDate
        {
            get
            {
                return this._recordDate;
            }
            set
            {
                if ((this._recordDate != value))
                {
                    this.Set("RecordDate", ref this._recordDate, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "remark")]
        [JsonProperty("remark")]
        public string Remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                if ((this._remark != value))
                {
                    this.Set("Remark", ref this._remark, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "star_level")]
        [JsonProperty("starLevel")]
        public long StarLevel
        {
            get
            {
                return this._starLevel;
            }
            set
            {
                if ((this._starLevel != value))
                {
                    this.Set("StarLevel", ref this._starLevel, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "serial_id")]
        [JsonProperty("serialId")]
        public long SerialId
        {
            get
            {
                return this._serialId;
            }
            set
            {
                if ((this._serialId != value))
                {
                    this.Set("SerialId", ref this._serialId, value);
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "is_deleted")]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "sync_status")]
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
        /// Here the anchor is a DateTime, unlike AccountFile's string anchor. The converter cuts
        /// only its JSON form to whole seconds, not the value LINQ to SQL writes to the column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name = "anchor")]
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
        /// It is sent and received as JSON userId but has no ColumnAttribute, so LINQ to SQL
        /// neither saves it nor fills it on load. A record read from the table has it null until
        /// code sets it.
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

        /// <summary>
        /// It is neither mapped nor serialized. A value set here lives only on this instance and is
        /// announced through PropertyChanged like the mapped fields.
        /// </summary>
        [JsonIgnore()]
        public string OrderField
        {
            get
            {
                return this._orderField;
            }
            set
            {
                if ((this._orderField != value))
                {
                    this.Set("OrderField", ref this._orderField, value);
                }
            }
        }

        /// <summary>
        /// This holds a WPF Effect object. JsonIgnore keeps Newtonsoft.Json from trying to
        /// serialize a visual object, and without a ColumnAttribute LINQ to SQL ignores it.
        /// </summary>
        [JsonIgnore()]
        public System.Windows.Media.Effects.Effect ShowEffect
        {
            get
            {
                return this._showEffect;
            }
            set
            {
                // For this reference type, != compares references, so assigning a different Effect
                // instance with identical settings still counts as a change.
                if ((this._showEffect != value))
                {
                    this.Set("ShowEffect", ref this._showEffect, value);
                }
            }
        }

        /// <summary>
        /// It starts at 0.0 because the constructor assigns nothing, and as an opacity that value
        /// is fully transparent.
        /// </summary>
        [JsonIgnore()]
        public double ShowOpacity
        {
            get
            {
                return this._showOpacity;
            }
            set
            {
                // The double comparison is exact, so 0.5 replaced by 0.5000001 counts as a change
                // and raises PropertyChanged.
                if ((this._showOpacity != value))
                {
                    this.Set("ShowOpacity", ref this._showOpacity, value);
                }
            }
        }
    }
}
