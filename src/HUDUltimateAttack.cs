/*
 * Drives the HUD power meter and the ultimate fireball. PlayerCharacter.PowerChanged feeds
 * UpdatePower, which sets the bar, rebroadcasts the value and switches the fireball icon on when
 * the bar is full. UseUltimateAttack empties the power, spawns the nation's fireball effect and
 * makes the player invincible. The effect follows the dragon's head for up to three seconds. When
 * LevelManager raises FXUltimateExplode, the HUD effect appears, every enemy is killed and
 * invincibility ends.
 */
using UnityEngine;

public class HUDUltimateAttack : MonoBehaviour
{
#region --------------------- MEMBERS ---------------------
    /// <summary>
    /// Compared with mUltimateFXTime, which restarts from zero at each spawn.
    /// </summary>
    const float mUltimateFXLifeTime = 3.0f;

    public GameObject[] mFireBallDragonFX;
    public GameObject mFireBallHUDFX;
    public UIProgressBar mProgressBar;
    /// <summary>
    /// Indexed by nation; every renderer except the current hero's is moved to the NoCamera layer.
    /// </summary>
    public GameObject[] mParticleRenderers;

    public PackedSprite mFireball;

    public GameObject m_FX_Active;

    GameObject mUltimateFX;
    float mUltimateFXTime;
    /// <summary>
    /// Set on the first Update, so the layer setup runs once, after Start.
    /// </summary>
    bool m_InitLayers;
#endregion

#region --------------------- MONOBEHAVIOUR FUNCTIONS ---------------------
    void OnDestroy()
    {
        PlayerCharacter.PowerChanged -= UpdatePower;
    }

    void Start()
    {
        PlayerCharacter.PowerChanged += UpdatePower;
        // Sets the bar to current power over base power before any change event arrives.
        UpdatePower(CurrentUserManager.Instance.CurrentHero.CurrentStat.Power / CurrentUserManager.Instance.CurrentHero.BaseStat.Power);
        mUltimateFX = null;
    }

    void InitParticleRenderer()
    {
        int iIndex = (int)CurrentUserManager.Instance.CurrentHero.BaseStat.Nation;
        // A hero with no nation keeps renderer 0 visible.
        if (CurrentUserManager.Instance.CurrentHero.BaseStat.Nation == GlobalStat.NATION.None)
        {
            iIndex = 0;
        }

        for(int i = 0; i < mParticleRenderers.Length; ++i)
        {
            if (mParticleRenderers[i] != null
             && i != iIndex)
            {
                AbstractPopup.SetLayerRecursively( mParticleRenderers[i]
                                                 , LayerMask.NameToLayer(ApplicationConfig.LAYER.NoCamera.ToString()));
            }
        }
    }

    void Update()
    {
        UpdateUltimateFXPos();
        if (!m_InitLayers)
        {
            m_InitLayers = true;
            InitParticleRenderer();
        }
    }

    void UpdatePower(float i_Progress)
    {
        mProgressBar.Value = i_Progress;
        Messenger.Broadcast<float>("OnUpdatedPower", i_Progress); 

        // A full bar plays the ON animation and asks for the PowerUp tutorial, which ShowTuto
        // opens only while its flag is unset; the meter sound also needs a live dragon.
        if (mProgressBar.Value >= 1.0f)
        {
            mFireball.PlayAnim("ON");
            HelpManager.Instance.ShowTuto(HelpManager.HelpType.PowerUp, null);

            if (PlayerCharacter.Instance.m_ScriptPlayerDragon != null
            && !PlayerCharacter.Instance.IsDead)
            {
                FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ps_dr_spitfiremeter);
            }
        }
        else
        {
            mFireball.PlayAnim("OFF");
        }
    }

    public void UseUltimateAttack()
    {
        // The fireball leaves from the dragon's head: no dragon, a dead player or a power that
        // is not full refuses the attack.
        if (PlayerCharacter.Instance.m_ScriptPlayerDragon == null || PlayerCharacter.Instance.IsDead
        || PlayerCharacter.Instance.IsPowerFull == false)
            return;
        PlayerCharacter.Instance.Power = 0.0f;
        SpawnUltimateFX();

        // Invincibility lasts until the explosion event reaches KillAllEnemy.
        PlayerCharacter.Instance.IsInvincible = true;
    }

    void SpawnUltimateFX()
    {
        // Subscribed at each spawn and removed in KillAllEnemy, so each explosion handles exactly
        // one attack.
        LevelManager.FXUltimateExplode += PlayUltimateHUDFX;
        mUltimateFX = Instantiate(mFireBallDragonFX[(int)CurrentUserManager.Instance.CurrentHero.BaseStat.Nation]) as GameObject;
        mUltimateFXTime = 0;

        FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ps_dr_fireball);
    }

    void KillAllEnemy()
    {
        LevelManager.FXUltimateExplode -= PlayUltimateHUDFX;
        
        LevelManager.Instance.KillAllEnemy();
        PlayerCharacter.Instance.IsInvincible = false;
    }

    void KillUltimateFX()
    {
        mFireBallHUDFX.SetActive(false);
        if (mUltimateFX == null)
            return;

        Destroy(mUltimateFX);
        mUltimateFX = null;
    }

    void UpdateUltimateFXPos()
    {
        if (mUltimateFX == null)
            return;
        mUltimateFXTime += Time.deltaTime;
        if (mUltimateFXTime > mUltimateFXLifeTime)
        {
            KillUltimateFX();
            return;
        }

        // Placed three units ahead of the dragon's head along the player's facing, and turned to
        // face the same way.
        mUltimateFX.transform.position = PlayerCharacter.Instance.m_ScriptPlayerDragon.mDragonHead.transform.position + PlayerCharacter.Instance.transform.forward * 3;
        mUltimateFX.transform.forward = PlayerCharacter.Instance.transform.forward;
    }

    void PlayUltimateHUDFX()
    {
        mFireBallHUDFX.SetActive(true);
        KillAllEnemy();
    }
#endregion
}
