/*
 * Swaps the hero's skinned mesh and textures for an asset loaded through Data.Load, then runs an
 * optional callback. It also sets the animator's MenuAnim integer to pick a menu pose: 0 default,
 * 1 sword, 2 flag, 3 shield. The load result comes back in SetMeshComponentHero.
 */
using UnityEngine;

[RequireComponent(typeof(SmartAnimator))]
public class HeroCustom : MonoBehaviour
{
    public Animator m_CurrentAnimator;
    public SkinnedMeshRenderer m_MaterialHero;

    public Callback m_CallbackEndChangeMesh;

    public void SetMeshHero(string i_Path, string i_Name, Callback i_CallbackEndChangeMesh = null)
    {
        // Stored for the load callback; a second call before loading finishes replaces it.
        m_CallbackEndChangeMesh = i_CallbackEndChangeMesh;

        Data.Load(i_Path,
                            i_Name,
                            typeof(Object),
                            SetMeshComponentHero,
                            string.Empty);        
    }

    /// <summary>
    /// The loaded object must be a GameObject carrying InfoMesh. Texture i goes to material i, so
    /// the texture array must not outnumber the materials. The callback runs for any non-null
    /// object, even without InfoMesh.
    /// </summary>
    public void SetMeshComponentHero(string i_Id, Object i_Object)
    {
        if (i_Object != null)
        {
            InfoMesh lContainerComponents = ((GameObject) i_Object).GetComponent<InfoMesh>();
            if (lContainerComponents != null)
            {
                m_MaterialHero.sharedMesh = lContainerComponents.m_MeshObject;

                for (var i = 0; i < lContainerComponents.m_TextureObject.Length; i++)
                {
                    m_MaterialHero.materials[i].mainTexture = lContainerComponents.m_TextureObject[i];
                }
            }

            if (m_CallbackEndChangeMesh != null)
            {
                m_CallbackEndChangeMesh();
            }
        }
    }

    public void SetMenuAnim()
    {
        // Hashes the parameter name on every call; each Set method differs only in the value
        // written.
        int lIndex = Animator.StringToHash("MenuAnim");

        m_CurrentAnimator.SetInteger(lIndex, 0);
    }

    public void SetMenuAnimFlag()
    {
        int lIndex = Animator.StringToHash("MenuAnim");

        m_CurrentAnimator.SetInteger(lIndex, 2);
    }

    public void SetMenuAnimSword()
    {
        int lIndex = Animator.StringToHash("MenuAnim");

        m_CurrentAnimator.SetInteger(lIndex, 1);
    }

    public void SetMenuAnimShield()
    {
        int lIndex = Animator.StringToHash("MenuAnim");

        m_CurrentAnimator.SetInteger(lIndex, 3);
    }
}
