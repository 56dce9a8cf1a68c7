using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
    // This SPECIAL construct allows us to reposition the object
    // the animation is controlling. We just move the parent object
    // to the position of the local object. Then reset the local
    // object position so everything works normally after repositioning
    private void RepositionParent()
    {
        transform.parent.position += transform.localPosition;
        animation.Stop();
        animation.Rewind();
        transform.localPosition = new Vector3(0,0,0);
        collider.enabled = true;
    }

    // General destroy the parent proceedure
    private void DestroyParent()
    {
        ObjectPool.Instance.Return(transform.parent.gameObject);
    }

    // General destroy the object proceedure
    private void Destroy()
    {
        if (transform.root.GetComponentInChildren<PlayerMob>())
        {
            ObjectPool.Instance.Return(gameObject);
        }
        else if (transform.parent.GetComponent<LootMessage>())
        {
            ObjectPool.Instance.Return(transform.parent.gameObject);
        }
		else
		{
			ObjectPool.Instance.Return(transform.root.gameObject);
		}
    }

    // Play the default animation
    private void PlayDefaultAnimation()
    {
        animation.Play();
    }

    // Call the fire function of the RangeAttack script
    private void ShootProjectile()
    {
        transform.root.GetComponentInChildren<RangeAttack>().Fire();
    }

    // Load main menu
    private void LoadMainMenu()
    {
        LoadingManager.Instance.LoadLevelAsync("MainMenu");
    }

    // Turn the god flash off once it has finished the pulsing animation
    private void GodFlashAnimEnded()
    {
        (MovementManager.Instance.PlayerMob as PlayerMob).GodFlash.SetActive(false);

        // Turn the time back on
        Time.timeScale = 1;
    }

    // pass through so we can use the method invoking
    private void GetNewQuests()
    {
        ScoreboardQuestGUI.Instance.GetNewQuests();
    }

    // pass through so we can use the method invoking
    private void BeginGameOver()
    {
        GameManager.Instance.StartGameOverTimer();
    }

    // Will enable a child of this object
    private void EnableChild(string name)
    {
        Transform t = transform.FindChild(name);
        if (t != null)
        {
            t.gameObject.SetActive(true);
        }
    }

    // Turn on the god visuals
    private void GodVisuals()
    {
        transform.root.GetComponent<MobVisuals>().ActivateGodVisuals();
    }

    // Plays all the child objects particle systems
    private void PlayChildParticleSystems()
    {
        foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
        {
            p.Play();
        }
    }

    private void StartSloMo(float sloMoTime)
    {
        // Clamped so an animation event can only slow time, never speed it up; 0 freezes time.
        sloMoTime = Mathf.Clamp01(sloMoTime);
        Time.timeScale = sloMoTime;
    }

    private void StopSloMo()
    {
        Time.timeScale = 1;
    }

    private void StopTime()
    {
        Time.timeScale = 0;
    }

    // Informs the InteractiveTutorial so they know the animation has peaked
    private void TutorialAnimationPeaked()
    {
        InteractiveTutorial.Instance.AnimationPeaked = true;
    }
}
