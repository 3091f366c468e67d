/*
 * Spawns enemy ships on a timer, each with a floating word label, while the game runs and a Player
 * object exists. Each spawn places either a boss above the spawner, on waves set by
 * DropdownSetting.difficulty, or a random enemy at a horizontal offset kept apart from the
 * previous one. Each ship and its word Text are linked both ways. The static bossAlive flag is set
 * when a boss spawns and blocks normal spawns while it stays true. After each spawn, Update
 * shortens the interval and raises the chosen prefab's speed, and some waves start achievement and
 * unlockable requests through GameManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class BlockSpawner : MonoBehaviour
{
    public GameObject[] enemy = new GameObject[2];
    public float timeToSpawn;
    public float timeBetweenWaves;
    public float scale;
    public GameObject boss;
    public Text word;
    public Text bossWord;
    public GameObject wordCanvas;
    public static bool bossAlive;

    float previous_offset;
    private int wave;
    GameObject chosenEnemy;

    void Awake()
    {
        // The flag is static and outlives a scene load, so resetting it here starts each scene
        // with no boss.
        bossAlive = false;
    }

    /// <summary>
    /// Draws offsets in [-2.8, 2.8] until one is at least 1.7 from the previous offset. Since the
    /// start value equals previous_offset, at least one draw always happens. Example: a previous
    /// offset of 2.0 accepts only values up to 0.3.
    /// </summary>
    private float getSpawnCoords(float previous_offset)
    {
        float current_value = previous_offset;
        while (Math.Abs(previous_offset - current_value) < 1.7f)
        {
            current_value = UnityEngine.Random.Range(-2.8f, 2.8f);
        }
        return current_value;
    }

    void SpawnBlock()
    {
        // Set on every call, even on a boss wave, so Update's speed change always has a prefab.
        chosenEnemy = enemy[UnityEngine.Random.Range(0, enemy.Length)];

        // Boss waves come every 10th wave on Easy, every 5th on Normal and every 2nd on Hard,
        // never on wave 0. The counter only advances when something spawns.
        if (wave % 10 == 0 && wave != 0 && DropdownSetting.difficulty == "Easy")
        {
            Vector2 position = new Vector2(transform.position.x, transform.position.y + 2);
            // The boss goes 2 units above the spawner, and its label starts at (999, 999) until
            // Enemy.FixedUpdate moves it.
            GameObject enemy = Instantiate(boss, position, Quaternion.identity);

            Text word_display = Instantiate(bossWord, new Vector2(999, 999), Quaternion.identity);
            word_display.GetComponent<GamePlay>().enemy = enemy;
            enemy.GetComponent<Enemy>().word = word_display;

            // Passing false keeps the label's local values instead of its world position when
            // reparenting.
            word_display.transform.SetParent(wordCanvas.transform, false);
            bossAlive = true;
            wave++;

        }
        if (wave % 5 == 0 && wave != 0 && DropdownSetting.difficulty == "Normal")
        {
            Vector2 position = new Vector2(transform.position.x, transform.position.y + 2);
            GameObject enemy = Instantiate(boss, position, Quaternion.identity);

            Text word_display = Instantiate(bossWord, new Vector2(999, 999), Quaternion.identity);
            word_display.GetComponent<GamePlay>().enemy = enemy;
            enemy.GetComponent<Enemy>().word = word_display;

            word_display.transform.SetParent(wordCanvas.transform, false);
            bossAlive = true;
            wave++;
        }
        if (wave % 2 == 0 && wave != 0 && DropdownSetting.difficulty == "Hard")
        {
            Vector2 position = new Vector2(transform.position.x, transform.position.y + 2);
            GameObject enemy = Instantiate(boss, position, Quaternion.identity);

            Text word_display = Instantiate(bossWord, new Vector2(999, 999), Quaternion.identity);
            word_display.GetComponent<GamePlay>().enemy = enemy;
            enemy.GetComponent<Enemy>().word = word_display;

            word_display.transform.SetParent(wordCanvas.transform, false);
            bossAlive = true;
            wave++;
        }
        else
        {
            // The else pairs only with the Hard check, so on Easy and Normal this branch also runs
            // after a boss spawn, where the bossAlive just set skips it.
            if (!bossAlive)
            {
                // Each new enemy keeps a gap of at least 1.7 units from the previous one.
                float spawn_place = getSpawnCoords(previous_offset);

                Vector2 position = new Vector2(transform.position.x + spawn_place, transform.position.y);
                GameObject enemy = Instantiate(chosenEnemy, position, Quaternion.identity);

                Text word_display = Instantiate(word, new Vector2(999, 999), Quaternion.identity);
                word_display.GetComponent<GamePlay>().enemy = enemy;
                enemy.GetComponent<Enemy>().word = word_display;

                word_display.transform.SetParent(wordCanvas.transform, false);
                previous_offset = spawn_place;

                wave++;
                // From wave 4 on Hard, every normal spawn sends both requests again.
                if (wave >= 4 && DropdownSetting.difficulty == "Hard")
                {
                    EarnAchievement("Destroy a boss spaceship for the first time in hard", "Bigger Please");
                    EarnUnlockables("Destroy a boss spaceship for the first time in hard", "The Legend");
                }
                // From wave 10 on any difficulty, every normal spawn sends this request.
                if (wave >= 10)
                {
                    EarnUnlockables("Complete 10 waves at any difficulty", "Big Boss");
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Spawning needs the game to be started and an object tagged Player to exist.
        if (Time.time > timeToSpawn && GameManager.gameStarted && GameObject.FindGameObjectWithTag("Player") != null)
        {
            SpawnBlock();
            // Example with timeBetweenWaves 2 and scale 1: the next spawn is 2 s away and the
            // interval after it is 1.99 s.
            timeToSpawn = Time.time + timeBetweenWaves;
            timeBetweenWaves -= (0.01f * scale);
            // This changes the prefab, not the instance spawned above, so only later spawns from
            // it move faster.
            chosenEnemy.GetComponent<Enemy>().speed += 0.001f;
        }
    }
    public void EarnAchievement(string ach_condition, string ach_name){
        // The coroutine runs on this component, and GameManager supplies the enumerator.
        StartCoroutine(GameManager.CallEarnAchievement(ach_condition, ach_name));
    }
    public void EarnUnlockables(string unl_condition, string unl_name){
        StartCoroutine(GameManager.CallUnlock(unl_condition, unl_name));
    }
}
