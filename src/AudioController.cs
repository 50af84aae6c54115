using UnityEngine;

/// <summary>
/// Scene object that plays the music and the sounds. The music plays on its own AudioSource, the
/// sounds on another; both follow the player's switches in PlayerPrefs "musicOnOff" and "soundOnOff"
/// (1 on, -1 off, on by default).
/// </summary>
public class AudioController : MonoBehaviour {

	private AudioSource bgmSource;
	private AudioSource soundSource;

	void Awake(){
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		soundSource = gameObject.AddComponent<AudioSource>();
	}

	private bool isMusicOn(){
		return PlayerPrefs.GetInt("musicOnOff", 1) >= 1;
	}

	private bool isSoundOn(){
		return PlayerPrefs.GetInt("soundOnOff", 1) >= 1;
	}

	//MUSIC (Resources Audio/BGM/<name>)
	//----------------------------------------------------------------------------------------
	//the screen's music, looped; the same music goes on playing
	public void changeBGM(string aName){
		if(bgmSource.clip != null && bgmSource.clip.name == aName && bgmSource.isPlaying){
			return;
		}
		bgmSource.Stop();
		bgmSource.clip = Resources.Load("Audio/BGM/" + aName) as AudioClip;
		bgmSource.loop = true;
		bgmSource.pitch = 1f;
		playBGMAudio();
	}

	//a result tune ("victory", "defeat") in place of the music, played once
	public void switchBGM(string aName){
		bgmSource.Stop();
		bgmSource.clip = Resources.Load("Audio/BGM/" + aName) as AudioClip;
		bgmSource.loop = false;
		bgmSource.pitch = 1f;
		playBGMAudio();
	}

	public void playBGMAudio(){
		if(isMusicOn()){
			bgmSource.Play();
		}
	}

	public void stopBGMAudio(){
		bgmSource.Stop();
	}

	public void stopResultVictoryAudio(){
		stopResultAudio("victory");
	}

	public void stopResultDefeatAudio(){
		stopResultAudio("defeat");
	}

	private void stopResultAudio(string aName){
		if(bgmSource.clip != null && bgmSource.clip.name == aName){
			bgmSource.Stop();
		}
	}

	//0 = normal speed; the battle music speeds up as the player's health goes down (up to 1)
	public void setBattleBGMPitch(float aValue){
		bgmSource.pitch = 1f + aValue * 0.5f;
	}

	//SOUNDS (Resources Audio/Sound/<name>)
	//----------------------------------------------------------------------------------------
	private void playSound(string aName){
		if(isSoundOn()){
			soundSource.PlayOneShot(Resources.Load("Audio/Sound/" + aName) as AudioClip);
		}
	}

	public void playButtonAudio(){
		playSound("button");
	}

	public void playQuestClaimAudio(){
		playSound("questClaim");
	}

	public void playManaAudio(){
		playSound("mana");
	}

	public void playOpenMysteryAudio(){
		playSound("openMystery");
	}

	public void playUnlockBreakAudio(){
		playSound("unlockBreak");
	}

	public void playResultStarAudio(){
		playSound("resultStar");
	}

	public void playStageClearAudio(){
		playSound("stageClear");
	}

	//the result progress bar's sound loops until stopProgressAudio
	public void playResultProgressAudio(){
		if(isSoundOn()){
			soundSource.clip = Resources.Load("Audio/Sound/resultProgress") as AudioClip;
			soundSource.loop = true;
			soundSource.Play();
		}
	}

	public void stopProgressAudio(){
		soundSource.Stop();
		soundSource.loop = false;
	}

	//the last seconds of the puzzle phase: countdown5 ... countdown1
	public void playTimerSound(int aSecondsLeft){
		playSound("countdown" + aSecondsLeft);
	}

	//a higher break sound for each step of the combo (the damage multiplier's steps: 5, 10, 15, 20, 25)
	public void playGemBreakAudio(int aCombo){
		playSound("gemBreak" + (Mathf.Min(aCombo / 5, 5) + 1));
	}

	public void playWrongGemAudio(){
		playSound("wrongGem");
	}

	public void playEnemyHitAudio(){
		playSound("enemyHit");
	}

	//0 = the ice breaks, 1 = it cracks
	public void playIceBreakAudio(int aStep){
		if(aStep == 0){
			playSound("iceBreak");
		}else{
			playSound("iceCrack");
		}
	}

	public void playPetGemAudio(){
		playSound("petGem");
	}

	public void playGetBoxAudio(){
		playSound("getBox");
	}

	public void playIzecFlyAudio(){
		playSound("izecFly");
	}

	public void playSpiritSpecialActivate(){
		playSound("spiritActivate");
	}

	//the spirit's own sound (its ref data's spiritSound)
	public void playSpiritSpecialAudio(string aSpiritSound){
		playSound("Spirit/" + aSpiritSound);
	}

	public void playBattleStageCompleteAudio(){
		playSound("stageComplete");
	}

	public void playBossDisable(){
		playSound("bossDisable");
	}

	public void playBossFire(){
		playSound("bossFire");
	}

	public void playBossIce(){
		playSound("bossIce");
	}

	public void playBossLightning(){
		playSound("bossLightning");
	}

	public void playBossVine(){
		playSound("bossVine");
	}

	public void playVineCutAudio(){
		playSound("vineCut");
	}
}
