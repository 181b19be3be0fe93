/*
 * Sends an on signal once a phrase is typed key by key. The phrase is either localized through
 * MiscLoader or used as entered.
 */
using UnityEngine;

public class KeyPhraseTypedTrigger : AbstractTrigger {

	private int keyPhraseAlreadyTypedIndex = 0;
	public string keyPhrase = "xxx";
	private string finalKeyPhrase = "xxxml";
	public bool loadFromXML = true;

	void Start()
	{
		if(loadFromXML){
			finalKeyPhrase = MiscLoader.Instance.GetLocalizedValue(keyPhrase);
		}else{
			finalKeyPhrase = keyPhrase;
		}
		
	}
	void Update () {
		if(Input.anyKeyDown){
			string nextKey = GetNextKey();
			// Any other key pressed this frame resets progress to zero.
			if(Input.GetKeyDown(nextKey))
			{
				keyPhraseAlreadyTypedIndex++;
			}
			else
			{
				keyPhraseAlreadyTypedIndex = 0;
			}
			
			if(keyPhraseAlreadyTypedIndex == finalKeyPhrase.Length)
			{
				// Resetting before firing lets the phrase be detected again; for "abc" it fires
				// when the index reaches 3.
				keyPhraseAlreadyTypedIndex = 0;
				SendTriggerOn();
			}
		}
	}
	private string GetNextKey()
	{
		return finalKeyPhrase[keyPhraseAlreadyTypedIndex].ToString();
	}
}
