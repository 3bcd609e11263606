using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The life bar. Below maxLife, Configuration.timer counts down to the next life.
/// </summary>
public class Life : MonoBehaviour
{
    public Text lifeText;
    public bool runTimer = true;

    void Update()
    {
        Configuration config = Configuration.instance;
        if (!runTimer)
        {
            // Adds the lives earned since the saved exit time, then runs again.
            Recover((float)(DateTime.Now - DateTime.Parse(config.exitDateTime)).TotalSeconds);
            runTimer = true;
        }
        Recover(Time.deltaTime);
        lifeText.text = config.life.ToString();
    }

    void Recover(float seconds)
    {
        Configuration config = Configuration.instance;
        if (config.life >= config.maxLife)
        {
            config.timer = config.recoveryCostPerLife;
            return;
        }
        config.timer -= seconds;
        while (config.timer <= 0 && config.life < config.maxLife)
        {
            config.life++;
            config.timer += config.recoveryCostPerLife;
            config.SaveLifeInfo();
        }
    }
}
