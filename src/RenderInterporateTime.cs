/*
 * Drives one float tween from m_src to m_dst over m_time, using an easing curve. SetParameter
 * starts a run at elapsed time 0. Each Update call advances the run and returns the eased value.
 * An elapsed time of -1 marks the idle state, which Initialize sets and a finished run sets again.
 * OneShot runs forward once, while PingPong waits at the end for m_interDelayTime and then runs
 * back to 0.
 */
namespace Garveto
{
    public struct RenderInterporateTime
    {
        public enum InterporateType
        {
            OneShot,        //指定された時間たったら終了する
            PingPong,       //指定された時間が来たら戻ってくる
        };

        /** 補間イージング	*/
        public Ease m_ease;
        /** 補完開始位置	*/
        public float m_src;
        /** 補間終了位置	*/
        public float m_dst;
        /** 補間にかかる時間	*/
        public float m_time;
        /** 経過時間	*/
        public float m_elapsedTime;
        /** 補間を戻す時に待機する時間	*/
        public float m_interDelayTime;
        /** 補間進める割合	*/
        public float m_advanceTime;

        /** 補間の挙動	*/
        public InterporateType m_type;
        /**
         ここから下はMemberFunction
        */

        /** 補間中かどうか */
        public bool IsInterporate()
        {
            // Any negative value counts as idle, so the -1 from Initialize and the -1 left by a
            // finished Update both read as stopped.
            return m_elapsedTime >= 0.0f;
        }
        /** 初期化 */
        public void Initialize()
        {
            m_ease = Ease.Linear;
            m_src = 0.0f;
            m_dst = 0.0f;
            m_time = 0.0f;
            m_elapsedTime = -1.0f;
            m_advanceTime = 1.0f;
            m_interDelayTime = 0.0f;

            m_type = InterporateType.OneShot;
        }

        /** パラメータのセット */
        public void SetParameter(float src, float dst, float time, Ease ease = Ease.Linear, RenderInterporateTime.InterporateType type = RenderInterporateTime.InterporateType.OneShot, float interDelayTime = 0.0f)
        {
            m_ease = ease;
            m_src = src;
            m_dst = dst;
            m_time = time;
            m_elapsedTime = 0.0f;
            // Direction is set back to forward because a previous PingPong run may have left it at
            // -1.
            m_advanceTime = 1.0f;
            m_interDelayTime = interDelayTime;

            m_type = type;
        }

        /** 更新　補間した数字を返す */
        public float Update(float deltaTime,out bool isEnd )
        {
            isEnd = false;

            // m_advanceTime is +1 going forward and -1 on the return leg of a PingPong, so this
            // one step both advances and rewinds.
            m_elapsedTime += deltaTime * m_advanceTime;

            float localTime = this.m_elapsedTime;
            // With m_time 1 and deltaTime 0.4, elapsed goes 0.4, 0.8, then 1.2, which is clamped
            // to 1 so the result sits on the end value.
            if (localTime > this.m_time)
            {
                localTime = this.m_time;
                switch (this.m_type)
                {
                    case InterporateType.OneShot:
                        this.m_elapsedTime = -1.0f;
                        isEnd = true;
                        break;
                    case InterporateType.PingPong:
                        if (this.m_interDelayTime > 0.0f)
                        {
                            // The delay is used up in place, so SetParameter must be called again
                            // to restore it. While it counts down, elapsed keeps growing but the
                            // output stays held at the end value.
                            this.m_interDelayTime -= deltaTime;
                        }
                        if (this.m_interDelayTime <= 0.0f)
                        {
                            this.m_elapsedTime = this.m_time;
                            this.m_advanceTime = -1.0f;
                        }
                        break;
                }
            }
            else if (localTime <= 0.0f)
            {
                localTime = 0.0f;
                switch (this.m_type)
                {
                    case InterporateType.PingPong:

                        this.m_elapsedTime = -1.0f;

                        isEnd = true;
                        break;

                }
            }

            float output = Easing.Get(this.m_ease, localTime, this.m_time, this.m_src, this.m_dst, 1f);

            return output;
        }

    }
}
