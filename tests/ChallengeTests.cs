using UnityEngine;
using Xunit;

public class ChallengeTests
{
	public ChallengeTests() { Host.Fresh(); }

	[Fact]
	public void InitReadsTheSavedLevelBack()
	{
		PlayerPrefs.SetString("ffc15000", Crystal.Crypto.EncryptInt32(7));
		Challenge.Init();
		Assert.Equal("8/500", Challenge.GetProgress());
		Assert.Equal(8, Challenge.GetLogicalLevel());
	}
}
