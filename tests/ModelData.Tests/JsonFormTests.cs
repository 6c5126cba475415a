using System;
using ModelData.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

// AccountRecord carries a WPF type that does not load here, so these use the models that carry none.
public class JsonFormTests
{
    [Fact]
    public void ThingTravelsWithServerIdAndFixedDateFormat()
    {
        var date = new DateTime(2024, 5, 6, 7, 8, 9);
        var thing = new AccountThing { ID = 7, SerId = "srv-1", AccountTitle = "婚礼", AccountDate = date, Anchor = date };
        var json = JObject.Parse(JsonConvert.SerializeObject(thing));

        // SerId travels as "id" and the local ID is not written at all, so ID comes back as 0.
        Assert.Equal("srv-1", (string)json["id"]);
        // The comparison is ordinal so that the "id" property cannot satisfy a case-insensitive
        // match for "ID".
        Assert.Null(json.Property("ID", StringComparison.Ordinal));
        // The date is written as "yyyy-MM-dd HH:mm:ss", with seconds and no offset.
        Assert.Equal("2024-05-06 07:08:09", json["accountDate"].ToString());
        var back = JsonConvert.DeserializeObject<AccountThing>(json.ToString());
        Assert.Equal(date, back.AccountDate);
        Assert.Equal(0, back.ID);
    }

    [Fact]
    public void FileAnchorIsReadBack()
    {
        var file = new AccountFile { SerId = "f-1", Anchor = "2024-05-06 07:08:09" };
        var back = JsonConvert.DeserializeObject<AccountFile>(JsonConvert.SerializeObject(file));
        Assert.Equal("2024-05-06 07:08:09", back.Anchor);
        // A null anchor must stay null on the way in.
        Assert.Null(JsonConvert.DeserializeObject<AccountFile>("{\"id\":\"f-2\",\"anchor\":null}").Anchor);
    }
}
