using UnityEngine;

/// <summary>
/// Plays a boss's clips on the Animation beside it.
/// </summary>
public class BossAni : MonoBehaviour
{
    // Set while the stun clip shows; GamePlay clears it after the stun wait.
    public bool isstun;
    // Cleared by GamePlay after an attack's wait.
    public bool isattack;

    void Play(string clip)
    {
        GetComponent<Animation>().Play(clip);
    }

    public void PlayDamageAni()
    {
        Play("Damage");
    }

    public void PlayHealAni()
    {
        Play("Heal");
    }

    public void PlayBossStunAni()
    {
        isstun = true;
        Play("Stun");
    }

    public void PlayDefaultAni()
    {
        Play("Default");
    }

    public void PlayHp50Ani()
    {
        Play("Hp50");
    }

    public void PlayHp10Ani()
    {
        Play("Hp10");
    }

    public void PlayAttackReadyAni()
    {
        Play("AttackReady");
    }
}
