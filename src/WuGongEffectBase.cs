using UnityEngine;

/// <summary>
/// Scripted effect of a martial-art skill (Fx/WuGong/SkillFx/&lt;name&gt;): it follows its caster,
/// facing the caster's way, until the skill ends or its own Duration runs out, then goes back to
/// the pool.
/// </summary>
public class WuGongEffectBase : MonoBehaviour
{
    public float Duration = 3f;

    protected CharacterBase _character;
    protected string _path;
    protected float _timing;

    public virtual void Init(CharacterBase character, string path)
    {
        _character = character;
        _path = path;
        _timing = 0;
        character.WuGongEffect = this;
        transform.position = character.transform.position;
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x) * (character.Flipped ? -1 : 1);
        transform.localScale = scale;
        gameObject.SetActive(true);
    }

    protected virtual void Update()
    {
        if (_character == null || _path == null)
        {
            EndSkill();
            return;
        }
        transform.position = _character.transform.position;
        _timing += Time.deltaTime;
        if (_timing >= Duration)
        {
            // The caster went to its stand animation when the art began (SkillController.HandleWuGong),
            // so no animation event ends the skill: the effect ends it, and itself with it.
            _character.SkillCtrl.EndSkill(true);
            EndSkill();
        }
    }

    public virtual void EndSkill()
    {
        if (_path == null)
        {
            return;
        }
        if (_character != null && _character.WuGongEffect == this)
        {
            _character.WuGongEffect = null;
        }
        _character = null;
        string path = _path;
        _path = null;
        PoolManager.Instance.ReturnResource(path, gameObject);
    }
}
