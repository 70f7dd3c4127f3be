/*
 * Keeps the player's coins, lives and countdown time and loads them from PlayerPrefs at scene
 * start. Awake moves the player to a saved checkpoint when its level matches the current one.
 * Update turns 100 coins into a life and marks the player dead below y = -30.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

    public int coin ;
    public int life ;

    PlayerController player;

    public float timeInGame = 300;

    void Awake()
    {
        if (PlayerPrefs.GetInt("Life") >=0  && PlayerPrefs.GetInt("isCheckPoint") == 1 && PlayerPrefs.GetInt("CheckLevel") == PlayerPrefs.GetInt("Level"))
        {
                transform.position = new Vector3(PlayerPrefs.GetFloat("setX"),
                                                PlayerPrefs.GetFloat("setY"),
                                                PlayerPrefs.GetFloat("setZ"));
        }
    }

	void Start () {
        player = gameObject.GetComponent<PlayerController>();

        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts with 0 lives; only
        // a saved negative value resets lives to 5 and clears the checkpoint.
        if (PlayerPrefs.GetInt("Life") < 0)
        {
            PlayerPrefs.SetInt("isCheckPoint", 0);
            life = 5;
        }
        else
        {
            life = PlayerPrefs.GetInt("Life");
        }
        coin = PlayerPrefs.GetInt("Coin");
        timeInGame = 300;

	}
	
	void Update () {
        if (coin >= 100)
        {
            coin = 0;
            life++;
        }
        if(transform.position.y < -30)
        {
            Dead();
        }
	}

    void Dead()
    {
        player.isDead = true;
    }
}
