// Rules of the backend core that the account jobs (J1-J5) rest on: PR_Utility reading the server's replies,
// PR_Resource's reply codes, and how an error reply or a banned player is answered.
using System.Collections;
using AldaRex;
using Newtonsoft.Json.Linq;
using Xunit;

public class BackendRules : GameTest
{
	[Fact]
	public void PR_UtilityGivesTheDefaultForAMissingKeyOrAnotherTypeAndReadsNestedObjects()
	{
		// A sign-in reply as PR_User decodes it (MiniJSONL), and a record as the models read it (JObject).
		Hashtable reply = (Hashtable)MiniJSONL.jsonDecode("{\"code\":200,\"message\":\"OK\",\"player\":{\"name\":\"Pat\",\"credits\":12},\"token\":{\"token\":\"t1\"}}");
		// The integer code is read straight from the decoded Hashtable.
		Assert.Equal(200, PR_Utility.ParseInt(reply, "code"));
		Assert.Equal("Pat", PR_Utility.ParseString(PR_Utility.ParseHashtable(reply, "player"), "name"));
		Assert.Equal("t1", PR_Utility.ParseString(PR_Utility.ParseHashtable(reply, "token"), "token"));
		// A key holding a string, asked for as a table, gives an empty table rather than failing;
		// asking for a nested object as a string likewise gives an empty string.
		Assert.Empty(PR_Utility.ParseHashtable(reply, "message"));
		Assert.Equal(0, PR_Utility.ParseInt(reply, "missing"));
		Assert.Equal(string.Empty, PR_Utility.ParseString(reply, "player"));

		// A Hashtable value may itself be a JObject, and ParseHashtable still reads its fields.
		Hashtable withJObject = new Hashtable { { "user", JObject.Parse("{\"name\":\"Uma\",\"age\":\"31\"}") } };
		Assert.Equal("Uma", PR_Utility.ParseString(PR_Utility.ParseHashtable(withJObject, "user"), "name"));

		JObject record = JObject.Parse("{\"_id\":{\"$oid\":\"abc\"},\"age\":\"31\",\"gems\":null,\"is_banned\":\"true\",\"list\":[1]}");
		Assert.Equal("abc", PR_Utility.ParseString(PR_Utility.ParseHashtable(record, "_id"), "$oid"));
		// Numbers stored as strings are converted: "31" reads as 31, a JSON null as 0, and the
		// string "true" as true.
		Assert.Equal(31, PR_Utility.ParseInt(record, "age"));
		Assert.Equal(0, PR_Utility.ParseInt(record, "gems"));
		Assert.True(PR_Utility.ParseBool(record, "is_banned"));
		// Asking for an array as a table, or an object as an array, both give an empty result.
		Assert.Empty(PR_Utility.ParseHashtable(record, "list"));
		Assert.Empty(PR_Utility.ParseArray(record, "_id"));
		// A null JObject gives an empty string for any key.
		Assert.Equal(string.Empty, PR_Utility.ParseString((JObject)null, "name"));
	}

	[Fact]
	public void PR_ResourceGivesTheReplyCodeAndMessageOrMinusOneForABodyThatIsNoReply()
	{
		int code;
		// With code 200 and an object as message, LoadJData returns that object and hands the code
		// out.
		Assert.Equal("Pat", (string)PR_Resource.LoadJData("{\"code\":200,\"message\":{\"name\":\"Pat\"}}", out code)["name"]);
		Assert.Equal(200, code);
		// An error code with a string message keeps the code (403) but gives an empty result.
		Assert.Empty(PR_Resource.LoadJData("{\"code\":403,\"message\":\"User already exists\"}", out code));
		Assert.Equal(403, code);
		// A 200 without a message counts as no reply: empty result and code -1, the same as a body
		// that is not JSON.
		Assert.Empty(PR_Resource.LoadJData("{\"code\":200}", out code));
		Assert.Equal(-1, code);
		Assert.Empty(PR_Resource.LoadJData("Service Unavailable", out code));
		Assert.Equal(-1, code);

		// LoadData follows the same rules as LoadJData in each case checked here.
		Assert.Equal("Pat", PR_Resource.LoadData("{\"code\":200,\"message\":{\"name\":\"Pat\"}}", out code)["name"]);
		Assert.Equal(200, code);
		Assert.Empty(PR_Resource.LoadData("{\"code\":401,\"message\":\"Wrong password\"}", out code));
		Assert.Equal(401, code);
		Assert.Empty(PR_Resource.LoadData("<html>", out code));
		Assert.Equal(-1, code);
		Assert.Equal("Wrong password", PR_Resource.LoadMessage("{\"code\":401,\"message\":\"Wrong password\"}"));
	}

	[Fact]
	public void ACreditsErrorReplyShowsTheServersMessageAndABannedPlayerIsSignedOut()
	{
		// The player starts with 100 credits, so 100 after the refused call shows that none of the
		// 500 were added.
		SignIn(credits: 100);
		Build<UI_MessageBox>(typeof(ToastBox), typeof(BusyIndicatorBox), typeof(Localisation), typeof(SoundManager));
		UnityEngine.StandIn.Engine.Step();

		// The body is plain text with status 403, and that text is what the toast shows.
		Server.SetReply("/v2/player/credits", (object)"Daily limit reached", 403);
		PR_PlayerBase.AddCredits(500, "coins", "xavey");
		Until(() => ToastBox.instance.txtToast.Text == "Daily limit reached");
		Assert.Equal(100, (long)PR_Player.Player.credits);

		// A copy of the saved player with is_banned set, sent as the success reply, makes the game
		// show ID_BannedMessage, call /user/logout and sign the player out.
		JObject banned = JObject.Parse(PR_Profile.Player);
		banned["is_banned"] = true;
		Server.SetReply("/v2/player/credits", banned);
		PR_PlayerBase.AddCredits(500, "coins", "xavey");
		Until(() => UI_MessageBox.instance.bActive && Sent("/user/logout") != null);
		Assert.Equal("ID_BannedMessage", UI_MessageBox.instance.txtDescription.Text);
		Until(() => !PR_User.LoggedIn);
	}
}
