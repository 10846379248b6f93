/*
 * Steers a character along a NavMeshAgent path: the agent plans the route, and each frame Update
 * feeds the agent's desired velocity into the character's ThirdPersonCharacter, which is then told
 * to Move. A small state machine driven by Active, SetTarget, Stop, Move and internal arrival
 * tracks whether the character is inactive, stopped, moving or at the goal, and fires an event on
 * each change. A target is either a transform that is chased by re-pathing or a fixed point. A
 * look target, when set, overrides movement until the character faces it. State changes found in
 * Update are applied only after that frame's move.
 */
using System;
using UnityEngine;

public sealed class ImprovedAICharacterControl : MonoBehaviour
{
    /// <summary>
    /// NoActive is set only by Active(false), and Update then only keeps the agent's position in
    /// step with the character; Stop, Move and ReachedEnd switch among the other three states.
    /// </summary>
    public enum AIStateControl : int
    {
        NoActive = 0,
        
        Stopped = 1,
        
        Resumed = 2,
        
        ReachedTarget = 3
    }

    public enum TypeAITarget : int
    {
        Dynamic,

        Static
    }

    /// <summary>
    /// With NonePositionControl the agent does not move the transform (updatePosition is false),
    /// and Update copies the character's position back into it; with PositionControl the agent
    /// drives the transform itself.
    /// </summary>
    public enum TypeAITransformControl : int
    {
        NonePositionControl,

        PositionControl
    }

    [HideInInspector]
    public UnityEngine.NavMeshAgent Agent;

    [HideInInspector]
    public CharAbout Character;

    /// <summary>
    /// Taken from Character.MoveControl if that is set, else from this object's
    /// ThirdPersonCharacter; every frame, Update writes its Info and calls PrepareToMove and Move.
    /// </summary>
    private ThirdPersonCharacter moveControl;

    /// <summary>
    /// Тип цели
    /// </summary>
    public TypeAITarget AITypeTarget;

    /// <summary>
    /// Movement type passed to moveControl while Resumed; the other states use Idle.
    /// </summary>
    public MovementType TypeMove;

    /// <summary>
    /// Если Transform, то только для NonePositionControl
    /// </summary>
    public TypeAITransformControl AITypeControl;

    public AIStateControl State;
    
    private Transform target;

    private Transform lookTarget;

    private Vector3 targPos;
    /// <summary>
    /// Target position at the last path recalculation; it changes only while HackToOptimize is
    /// positive.
    /// </summary>
    private Vector3 lastTargPos;

    public bool HuntTarget = true;

    /// <summary>
    /// Squared distance: the default 2 lets a reached dynamic target move about 1.41 units before
    /// the agent resumes.
    /// </summary>
    public float SquareDistanceForHuntTarget = 2f;

    private const float epsStopDistance = 0.01f;
    private const float acceleration = 0f;
    /// <summary>
    /// Used as the minimum squared hunt distance, as the near-end threshold in CheckForDeltaMove
    /// and as the agent speed set in SetDefault.
    /// </summary>
    const float epsSqrDistanceForHunt = 0.1f;
    public float StoppingDistance = 0.5f;    

    private bool lookAtTarget;
    /// <summary>
    /// Limit on the summed squared Euler differences between future and current rotation; the
    /// default 1 ends a turn once the remaining yaw is under 1 degree.
    /// </summary>
    private float curRotateEps;

    private const float epsRotate = 1f;
    
    [Tooltip("Хак для оптимизации, значит переменной указывает на то,через какую разницу между предыдущим и текущим положением цели делать перерасчет SetDestination (<=0) - отключен, (>0) - включен. Определять в квадрате дистанции.")]
    public float HackToOptimize = -1f;

    public event Action WasReachedTarget, WasStopped, WasResumed, IsLookTargetAsSignal;

    public event Action WasActive, WasDeactive;

    /// <summary>
    /// Координаты AgentRadius с учетом масштаба
    /// </summary>
    public float GetCorrectAgentRadius { get{ return this.Agent.radius * ((transform.localScale.x + transform.localScale.z) * 0.5f); } }

    public bool ReachTarget{get{ if (!this.Agent) return false; return this.State == AIStateControl.ReachedTarget;}}
    
    /// <summary>
    /// Установить тормозную дистанцию
    /// </summary>
    public void SetStoppingDistance(float stopDist)
    {
        // Clamped to at least 0.01 and copied to the agent, so 0 becomes 0.01.
        this.StoppingDistance = stopDist < ImprovedAICharacterControl.epsStopDistance ? ImprovedAICharacterControl.epsStopDistance : stopDist;
        this.Agent.stoppingDistance = this.StoppingDistance;
    }

    public void SetHunterDistance(float huntDist)
    {
        // Stores the square of the argument, raised to at least 0.1: an argument of 0.2 gives
        // 0.04, which becomes 0.1, and 3 gives 9.
        this.SquareDistanceForHuntTarget = huntDist * huntDist < ImprovedAICharacterControl.epsSqrDistanceForHunt ? 
            ImprovedAICharacterControl.epsSqrDistanceForHunt : huntDist * huntDist;
    }

    /// <summary>
    /// Squared drift limit: when the agent's next position is more than 10 units from the
    /// character, Update warps the agent instead of copying the position into it.
    /// </summary>
    private const float defaultWarpAI = 100f;

    public void WarpCharacter(Vector3 _pos)
    {
        // Both are moved so that the agent and the character transform start from the same point.
        this.Character.TF.position = _pos;
        this.Agent.Warp(_pos);
    }

    private bool IsActive;

    /// <summary>
    /// Активировать\деактивировать
    /// </summary>
    /// <param name="state"></param>
    public void Active(bool state)
    {
        this.IsActive = state;
        if (!this.IsActive)
        {
            // Deactivation clears the chase and look targets and zeroes the movement input, so the
            // character stands idle.
            this.target = null;
            this.LookAtTarget(null);
            if (this.Agent && this.Agent.isActiveAndEnabled)
            {
                this.Agent.Stop();
            }
            this.State = AIStateControl.NoActive;

            this.moveControl.Info.TypeMove = MovementType.Idle;
            this.moveControl.Info.Direction.x =
                this.moveControl.Info.Direction.y =
                    this.moveControl.Info.Direction.z = 
                        this.moveControl.Info.DeltaMove.x =
                            this.moveControl.Info.DeltaMove.y =
                                this.moveControl.Info.DeltaMove.z = 0f;
            if (this.WasDeactive != null)
            {
                this.WasDeactive();
            }
        }
        else
        {
            // Activation only sets Stopped; movement starts with SetTarget or Move.
            this.State = AIStateControl.Stopped;
            if (this.WasActive != null)
            {
                this.WasActive();
            }
        }
    }

    public bool autoStopDisable;
    
    private void SetDefault()
    {
        // The agent never turns the character; Update sets facing through
        // moveControl.Info.Direction instead.
        this.Agent.updateRotation = false;
        this.Agent.updatePosition = this.AITypeControl == TypeAITransformControl.PositionControl;
        
        
        this.SetStoppingDistance(this.StoppingDistance);
        // The agent speed takes the 0.1 constant and acceleration is 0; Update reads
        // desiredVelocity and passes it on as the movement direction.
        this.Agent.speed = ImprovedAICharacterControl.epsSqrDistanceForHunt;
        this.Agent.acceleration = ImprovedAICharacterControl.acceleration;
        this.Agent.angularSpeed = 360f;
        this.State = AIStateControl.Stopped;
        this.target = null;
        this.LookAtTarget(null);
    }    

    /// <summary>
    /// Установить цель Динамического типа
    /// </summary>
    /// <param name="Target"></param>
    public void SetTarget(Transform Target)
    {
        if (!Target)
        {
            this.target = null;
            this.Stop();
            return;
        }
        // A static target is sampled once and its path is set here; a dynamic target only stores
        // the transform, and Update re-paths to it while Resumed.
        if (AITypeTarget == TypeAITarget.Static)
        {
            targPos = Target.position;
            this.Agent.SetDestination(targPos);
        }
        else if (this.AITypeTarget == TypeAITarget.Dynamic)
        {
            this.target = Target;
        }
        this.Move();
    }

    /// <summary>
    /// Установить цель Статического типа
    /// </summary>
    /// <param name="Target"></param>
    public void SetTarget(Vector3 Target)
    {
        // Switches the type to Static permanently, so a later SetTarget(Transform) also treats the
        // transform as a fixed point.
        this.AITypeTarget = TypeAITarget.Static;
        targPos = Target;
        this.Agent.SetDestination(targPos);
        this.Move();        
    }

    /// <summary>
    /// Остановиться
    /// </summary>
    public void Stop()
    {
        // Like Move and ReachedEnd, this acts and fires its event only when the state actually
        // changes.
        if (this.State != AIStateControl.Stopped)
        {
            this.State = AIStateControl.Stopped;
            this.Agent.Stop();
            if (this.WasStopped != null)
            {
                this.WasStopped();
            }
        }
    }

    /// <summary>
    /// Возобновить движение
    /// </summary>
    public void Move()
    {
        if (this.State != AIStateControl.Resumed)
        {
            this.State = AIStateControl.Resumed;
            this.Agent.Resume();
            if (this.WasResumed != null)
            {
                this.WasResumed();
            }
        }
    }

    /// <summary>
    /// Достигнут ли конец пути
    /// </summary>
    private void ReachedEnd()
    {
        if (this.State != AIStateControl.ReachedTarget)
        {
            this.State = AIStateControl.ReachedTarget;
            this.Agent.Stop();
            // Clearing the path makes hasPath false, so with HackToOptimize positive a later
            // resume forces a fresh SetDestination.
            this.Agent.ResetPath();
            if (this.WasReachedTarget != null)
            {
                this.WasReachedTarget();
            }            
        }
    }

    /// <summary>
    /// Посмотреть на цель
    /// </summary>
    public void LookAtTarget()
    {
        this.LookAtTarget(this.target);
    }

    /// <summary>
    /// Посмотреть на цель с измененной амплитудой E по углам Эйлера
    /// </summary>
    /// <param name="manualEps"></param>
    public void LookAtTarget(float manualEps)
    {
        // The threshold is assigned after the call because LookAtTarget(Transform) resets it to 1
        // whenever the look target changes.
        this.LookAtTarget(this.target);
        this.curRotateEps = manualEps;
    }
    
    public void LookAtTarget(Transform Target)
    {
        if (!Target)
        {
            if (this.lookAtTarget)
            {
                this.lookAtTarget = false;
                this.lookTarget = null;
                this.curRotateEps = ImprovedAICharacterControl.epsRotate;
            }
        }
        else
        {
            // Passing the same target again keeps the current threshold, including one set by
            // LookAtTarget(float).
            if (this.lookTarget == Target)
                return;
            this.lookAtTarget = true;
            this.lookTarget = Target;
            this.curRotateEps = ImprovedAICharacterControl.epsRotate;
        }
    }

    /// <summary>
    /// Returns true when this frame's planned XZ step would reach or pass EndPos, and then sets
    /// DeltaMove x and z to the exact offset to EndPos. scale is the offset's projection on the
    /// step divided by the step's squared length. For example, position (0,0,0), step (1,0,0) and
    /// EndPos (0.5,0,0.3) give scale 0.5 and a side offset of 0.09, which is under 1, so DeltaMove
    /// becomes (0.5, y, 0.3). A zero XZ step always returns false.
    /// </summary>
    private bool CheckForDeltaMove(Vector3 EndPos)
    {        
        MoveInfo mInfo = this.moveControl.Info;
        float StartPos_EndPos_X = EndPos.x - mInfo.CurPos.x;
        float StartPos_EndPos_Y = EndPos.y - mInfo.CurPos.y;
        float StartPos_EndPos_Z = EndPos.z - mInfo.CurPos.z;

        float deltaMove2 = mInfo.DeltaMove.x * mInfo.DeltaMove.x + mInfo.DeltaMove.z * mInfo.DeltaMove.z;
        if (deltaMove2 > 0f)
        {
            float deltaMove_X = mInfo.DeltaMove.x;
            float deltaMove_Y = mInfo.DeltaMove.y;
            float deltaMove_Z = mInfo.DeltaMove.z;
            float sub_StartPos_EndPos_X = -StartPos_EndPos_X;
            float sub_StartPos_EndPos_Y = -StartPos_EndPos_Y;
            float sub_StartPos_EndPos_Z = -StartPos_EndPos_Z;           
            
            float dotProduct = sub_StartPos_EndPos_X * deltaMove_X + sub_StartPos_EndPos_Y * deltaMove_Y + sub_StartPos_EndPos_Z * deltaMove_Z;
            float scale = dotProduct * (-1f / deltaMove2);
            if (!(scale < 0f || scale > 1f))
            {
                Vector3 normalProjectedPlusOne;
                normalProjectedPlusOne.x = (EndPos.x) - (mInfo.CurPos.x  + scale * deltaMove_X);
                normalProjectedPlusOne.z = (EndPos.z) - (mInfo.CurPos.z  + scale * deltaMove_Z);

                if (normalProjectedPlusOne.x * normalProjectedPlusOne.x + normalProjectedPlusOne.z * normalProjectedPlusOne.z < deltaMove2)
                {
                    mInfo.DeltaMove.x = StartPos_EndPos_X;
                    mInfo.DeltaMove.z = StartPos_EndPos_Z;
                    return true;
                }
            }
            // Fallback when the end lies behind the step, beyond it or too far to the side: the
            // end still counts as reached if the full 3D offset is shorter than the step or under
            // 0.1 squared.
            float sqrOffset = StartPos_EndPos_X * StartPos_EndPos_X + StartPos_EndPos_Z * StartPos_EndPos_Z + StartPos_EndPos_Y * StartPos_EndPos_Y;
            if (sqrOffset < deltaMove2 || sqrOffset < ImprovedAICharacterControl.epsSqrDistanceForHunt)
            {
                mInfo.DeltaMove.x = StartPos_EndPos_X;
                mInfo.DeltaMove.z = StartPos_EndPos_Z;
                return true;
            }
        }
        return false;
    }

    private void Awake()
    {
        // Character must be assigned before Awake runs; its MoveControl takes precedence over a
        // component on this object.
        if (!this.Character.MoveControl)
        {
            this.moveControl = this.GetComponent<ThirdPersonCharacter>();
        }
        else
        {
            this.moveControl = this.Character.MoveControl;
        }
        this.SetDefault();
    }
    
    private void Update()
    {
        if (this.State == AIStateControl.NoActive)
        {
            // While inactive, only the agent's position is kept in step with the character.
            if (this.AITypeControl == TypeAITransformControl.NonePositionControl)
            {
                Vector3 nextPos = this.Agent.nextPosition;
                nextPos.x -= this.moveControl.Info.CurPos.x;
                nextPos.y -= this.moveControl.Info.CurPos.y;
                nextPos.z -= this.moveControl.Info.CurPos.z;
                if (nextPos.x * nextPos.x + nextPos.y * nextPos.y + nextPos.z * nextPos.z > defaultWarpAI)
                {
                    this.Agent.Warp(this.Character.TF.position);
                }
                else
                {
                    this.Agent.nextPosition = this.moveControl.Info.CurPos;
                }
            }
            return;
        }

        bool stop = false, move = false, regetTarget = false, lookStop = false, allDeactive = false;
        
        this.moveControl.Info.DampAnim = 0f;
        // A pending look target takes priority, so the Resumed, ReachedTarget and Stopped branches
        // do not run while it is set.
        if (this.lookTarget)
        {
            if (!this.lookTarget)
            {
                this.LookAtTarget(null);
                EditorDebugError.AnyError(this.GetType(), "LookTarget is null");
            }
            else
            {
                Vector3 tmpLookTargetPos = this.lookTarget.position;
                Vector3 tmpPos3 = this.Character.TF.position;
                // Only the XZ offset is written, and Direction.y keeps its previous value.
                this.moveControl.Info.Direction.x = tmpLookTargetPos.x - tmpPos3.x;
                this.moveControl.Info.Direction.z = tmpLookTargetPos.z - tmpPos3.z;
                this.moveControl.Info.TypeMove = MovementType.Idle;
                this.moveControl.PrepareToMove();
                tmpPos3 = this.moveControl.Info.FutureRotate.eulerAngles;
                tmpLookTargetPos = this.moveControl.Info.CurRotate.eulerAngles;
                tmpPos3.x -= tmpLookTargetPos.x;
                tmpPos3.y -= tmpLookTargetPos.y;
                tmpPos3.z -= tmpLookTargetPos.z;
                // With curRotateEps 1, a remaining difference of (0, 0.8, 0) gives 0.64 < 1, so
                // looking ends and IsLookTargetAsSignal fires after the move.
                if (tmpPos3.x * tmpPos3.x + tmpPos3.y * tmpPos3.y + tmpPos3.z * tmpPos3.z < this.curRotateEps)
                {
                    this.LookAtTarget(null);
                    allDeactive = lookStop = true;
                }
            }
        }
        else if (this.State == AIStateControl.Resumed)
        {
            this.moveControl.Info.TypeMove = this.TypeMove;
            this.moveControl.Info.Direction = this.Agent.desiredVelocity;
            this.moveControl.PrepareToMove();
            if (this.AITypeTarget == TypeAITarget.Dynamic)
            {
                if (this.target == null)
                {
                    // A missing or destroyed dynamic target makes the agent stop at the end of the
                    // frame.
                    stop = allDeactive = true;
                }
                else
                {
                    targPos = this.target.position;
                    // When HackToOptimize is positive, the path is recalculated only when the agent
                    // has none or the target has moved more than that squared distance since the
                    // last recalculation. When it is zero or less, the path is recalculated every
                    // frame.
                    if (HackToOptimize > 0f)
                    {
                        // For example, HackToOptimize 4 re-paths only after the target has moved
                        // more than 2 units from lastTargPos.
                        if ( !this.Agent.hasPath ||
                             (targPos.x-lastTargPos.x) * (targPos.x-lastTargPos.x) + 
                             (targPos.y-lastTargPos.y) * (targPos.y-lastTargPos.y) + 
                             (targPos.z-lastTargPos.z) * (targPos.z-lastTargPos.z) > HackToOptimize        )
                        {
                            lastTargPos = targPos;
                            this.Agent.SetDestination(targPos);
                        }
                    }
                    else
                    {
                        this.Agent.SetDestination(targPos);
                    }
                }
            }
            // The end checks wait for a valid, computed path; arrival counts when either the step
            // reaches the end or the remaining distance is within StoppingDistance.
            if (!stop && this.Agent.pathStatus != UnityEngine.NavMeshPathStatus.PathInvalid && this.Agent.hasPath && !this.Agent.pathPending)
            {
                if (this.CheckForDeltaMove(this.Agent.pathEndPosition) || this.Agent.remainingDistance <= this.StoppingDistance)
                {                    
                    allDeactive = move = true;
                }
            }
        }
        else if (this.State == AIStateControl.ReachedTarget)
        {
            this.moveControl.Info.TypeMove = MovementType.Idle;
            this.moveControl.Info.Direction.x = 0f;
            this.moveControl.Info.Direction.y = 0f;
            this.moveControl.Info.Direction.z = 0f;
            this.moveControl.PrepareToMove();
            // Hunting resumes when a dynamic target is farther than SquareDistanceForHuntTarget;
            // the else branch drops the target whenever hunting does not apply.
            if (this.HuntTarget && this.AITypeTarget == TypeAITarget.Dynamic && this.target != null)
            {
                Vector3 v = this.target.position;
                if ((v.x - this.moveControl.Info.CurPos.x) * (v.x - this.moveControl.Info.CurPos.x) + (v.y - this.moveControl.Info.CurPos.y) * (v.y - this.moveControl.Info.CurPos.y) + (v.z - this.moveControl.Info.CurPos.z) * (v.z - this.moveControl.Info.CurPos.z) > SquareDistanceForHuntTarget)
                {
                    allDeactive = regetTarget = true;
                }
            }
            else
            {
                target = null;
            }
        }
        else if (this.State == AIStateControl.Stopped)
        {
            this.moveControl.Info.TypeMove = MovementType.Idle;
            this.moveControl.Info.Direction.x = 0f;
            this.moveControl.Info.Direction.y = 0f;
            this.moveControl.Info.Direction.z = 0f;
            this.moveControl.PrepareToMove();
        }
        
        // Moves the character using the input prepared above, before the agent is synced and state
        // changes are applied.
        this.moveControl.Move();
        
        // Same sync as in the inactive case, now using the position after this frame's move.
        if ( this.AITypeControl == TypeAITransformControl.NonePositionControl )
        {
            Vector3 NewNextPos = this.Agent.nextPosition;
            NewNextPos.x -= this.moveControl.Info.CurPos.x;
            NewNextPos.y -= this.moveControl.Info.CurPos.y;
            NewNextPos.z -= this.moveControl.Info.CurPos.z;
            if (NewNextPos.x * NewNextPos.x + NewNextPos.y * NewNextPos.y + NewNextPos.z * NewNextPos.z > defaultWarpAI)
            {
                this.Agent.Warp(this.Character.TF.position);
            }
            else
            {
                this.Agent.nextPosition = this.moveControl.Info.CurPos;
            }    
        }
        
        // Transitions are applied in this order: look signal, arrival, stop, resume.
        // autoStopDisable keeps the agent Resumed at the end of its path.
        if (allDeactive)
        {
            if (lookStop && IsLookTargetAsSignal != null)
            {
                IsLookTargetAsSignal();
            }
            if (move && !autoStopDisable)
            {
                this.ReachedEnd();
            }
            if (stop)
            {
                this.Stop();
            }
            if (regetTarget)
            {
                this.Move();
            }
        }        
    }
}
