using UnityEngine;
using Xunit;

public class EncryptionTests
{
	// The web sync sends match fitness packaged this way; the server stand-in unpackages it.
	[Fact]
	public void PackagedDataUnpackagesToTheSameText()
	{
		PlayerLoop.Reset();
		RIJNDAEL_encryption tool = new GameObject("Encryption").AddComponent<RIJNDAEL_encryption>();
		PlayerLoop.Frame(0.02f);
		string text = "{\"MatchFitness\":42}";
		string packaged = tool.package_data(text.Length, text);
		Assert.NotEqual(text, packaged);
		Assert.Equal(text, tool.unpackage_data(packaged));
	}
}
