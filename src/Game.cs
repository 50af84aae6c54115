using UnityEngine;
using System.Collections.Generic;
using System;

#if UNITY_IPHONE
using AN;
#endif

public class Game : MonoBehaviour
{
    private Player player;
    private Player opponent;
    private GameData gameData;
    private string serverUrl;
    private int battleSeed;
    private double startTime;
    private double endTime;
    private static Dictionary<string, int> nm;

    public Game()
    {

    }

    private void Awake()
    {
        //serverUrl
        if (Constants.SANDBOX)
        {
            serverUrl = "http://dev.game-server.example/Development/SOCIAL_200/DarkEngineConnection.php";
        } else
        {
            switch (Constants.PUBLISHER)
            {
                case "PLAYPHONE":
                case "IAH":
                    serverUrl = "http://sea.game-server.example/SpiritHorizon/Android/DarkEngineConnection.php";
                    break;
                case "MOZAT":
                    serverUrl = "http://eu.game-server.example/SpiritHorizon/Android/DarkEngineConnection.php";
                    break;
                case "NONE":
                    serverUrl = "http://dev.game-server.example/PublisherDefault/DarkEngineConnection.php";
                    break;
                default:
                    serverUrl = "http://dev.game-server.example/Development/SOCIAL_200/DarkEngineConnection.php";
                    break;
            }
        }
        
        //gameData
        gameData = new GameData();
        
        //player
        player = new Player("1001", string.Empty, string.Empty,
            0, 0, 0, 0, string.Empty, "GUEST",
            string.Empty,
            SocialRewardType.kSocialRewardTypeBlank, LanguageType.kLanguageTypeEnglish,
            TutorialStatus.kTutorialStatusBlank, TutorialProgressStatus.kTutorialProgressStatusBlank,
            "0$0$0$0$0$0$0");
    }

    private void Update()
    {
    }

    public void setPlayer(string aPlayerId, string aSocialId, string aDeviceId,
            int aZel, int aShard, int aMana, int aMedal,
            string aLastManaUpdateTime, string aName,
            string aSocialType, SocialRewardType aSocialReward, LanguageType aLanguageType,
            TutorialStatus aTutorialStatus, TutorialProgressStatus aTutorialProgressStatus,
            string aTriggeredTutorial)
    {
        player = new Player(aPlayerId, aSocialId, aDeviceId,
            aZel, aShard, aMana, aMedal, aLastManaUpdateTime, aName,
            aSocialType, aSocialReward, aLanguageType,
            aTutorialStatus, aTutorialProgressStatus,
            aTriggeredTutorial);
    }

    public void setPlayerStats(string aPlayerId, string aSocialId, string aDeviceId,
            int aZel, int aShard, int aMana, int aMedal,
            string aLastManaUpdateTime, string aName,
            string aSocialType, SocialRewardType aSocialReward, LanguageType aLanguageType,
            TutorialStatus aTutorialStatus, TutorialProgressStatus aTutorialProgressStatus)
    {
        player.setStats(aPlayerId, aSocialId, aDeviceId,
            aZel, aShard, aMana, aMedal, aLastManaUpdateTime, aName,
            aSocialType, aSocialReward, aLanguageType,
            aTutorialStatus, aTutorialProgressStatus);
    }

    public Player getPlayer()
    {
        return player;
    }

    public Player getOpponent()
    {
        return opponent;
    }

    //for refData
    public GameData getGameData()
    {
        return gameData;
    }

    public int getBattleSeed()
    {
        return battleSeed;
    }

    public void setBattleSeed(int aValue)
    {
        battleSeed = aValue;
    }

    public void startTimer()
    {
        startTime = (DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    }

    public void stopTimer()
    {
        endTime = (DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        CommonAPI.debug("time elapsed: " + (endTime - startTime) / 1000d);
    }

    private void processRefData()
    {
        JsonFileController jsonFileController = GameObject.Find("JsonFileController").GetComponent<JsonFileController>();
        
        jsonFileController.readContent(Constants.PATH_REF_DATA);
    }
    
    public void clearRefData() {
        gameData.clearArea();
        gameData.clearCreature();
        gameData.clearMaterial();
        gameData.clearPowerUp();
        gameData.clearItem();
        gameData.clearBox();
        gameData.clearSpirit();
        gameData.clearSuit();
        gameData.clearMount();
        gameData.clearPet();
        gameData.clearDialogue();
        gameData.clearText();
        gameData.clearConstant();
        gameData.clearTip();
    }
    
    public void setGameData(GameData aValue)
    {
        gameData = aValue;
    }

    public string getServerUrl() { return serverUrl; }
    
}
