/*
 * A pooled projectile. Init places, scales and orients it and builds its mover, and Trigger starts
 * it. Each Update then sets depth from height, advances the mover, and returns the bullet to the
 * pool after DestroyTime seconds. Trigger contacts go to the hit callback until End clears it.
 */
using UnityEngine;

public class BulletBase : WorldGoods
{
    /// <summary>
    /// 拿到子弹的轴点
    /// </summary>
    public Transform Pivot;

    /// <summary>
    /// 平移类型
    /// </summary>
    public TransMoveType TransMoveType;

    /// <summary>
    /// 平移管理
    /// </summary>
    public TransMoveBase TransMove;

    /// <summary>
    /// 删除时间
    /// </summary>
    public float DestroyTime = 5;

    /// <summary>
    /// 资源路径
    /// </summary>
    private string _path;

    /// <summary>
    /// 是否开始
    /// </summary>
    private bool _starting;

    /// <summary>
    /// 时间
    /// </summary>
    private float _timing;

    /// <summary>
    /// 平面的Y坐标
    /// </summary>
    private float _planePosY;


    /// <summary>
    /// 地面高度
    /// </summary>
    private float _height;

    /// <summary>
    /// 是否翻转朝向
    /// </summary>
    private bool _flipped;

    /// <summary>
    /// 碰到时的回调
    /// </summary>
    private Callback<Collider2D, BulletBase> _hitCallback;

    public float ReallyPosZ;
    
    /// <summary>
    /// Must run before Trigger, because Update calls TransMove without checking it. Height is the
    /// ground offset below the spawn point.
    /// </summary>
    public void Init(string path, Transform trans,Transform target, float height, bool flipped, Callback<Collider2D,BulletBase> hitCallback,float scale,float speed = 15)
    {
        this._path = path;
        this._starting = false;

        this._flipped = flipped;

        this._hitCallback = hitCallback;



        //位置设置
        this.transform.position = trans.position;
        this.transform.localScale = new Vector3(scale, scale, scale);

        //角度设置
        this.transform.localEulerAngles = new Vector3(0, this._flipped ? -180 : 0, 0);

        this._timing = 0;

        this._height = height;

        this._planePosY = this.transform.position.y - this._height;

        // Mover parameters come from the configured TransMoveType and the speed, which defaults to
        // 15.
        this.TransMove = TransMoveFactory.CreateTransMove(this.TransMoveType,this.transform, target, TransMoveFactory.CreateTransMoveParam(this.TransMoveType,speed), flipped);
    }

    public void Trigger()
    {
        this._starting = true;
        // DestroyTime is counted from the trigger, not from Init.
        this._timing = 0;
    }

    private void Update()
    {
        if (!this._starting)
            return;

        this.BufferZ();
        this._timing += Time.deltaTime;

        this.TransMove.Update();

        if(this._timing >= this.DestroyTime)
        {
            this.End();
        }

        // BufferZ ran before the move, so this gives the previous frame's y minus height. For
        // example, y 3 with height 1 gives z 200 and ReallyPosZ 2.
        this.ReallyPosZ = this.transform.position.z / 100;
    }

    public void End()
    {
        this._starting = false;

        this._hitCallback = null;

        this.DestroyThis();
    }

    public void DestroyThis()
    {
        // The bullet is handed back under its resource path rather than destroyed.
        PoolManager.Instance.ReturnResource(this._path, this.gameObject,true);
    }

    public override void BufferZ()
    {
        Vector3 pos = this.transform.position;
        // Lower ground positions get a smaller z. For example, y 2.5 with height 0.5 gives z 200.
        pos.z = (this.transform.position.y - this._height) * 100;
        this.transform.position = pos;
    }

    public void OnTriggerEnter2D(Collider2D colliderr)
    {
        // Contacts after End are ignored because End clears the callback.
        if(this._hitCallback != null)
        {
            this._hitCallback(colliderr, this);
        }

    }
}
