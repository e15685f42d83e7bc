using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Dad
{
    /// <summary>What the camera follows: an object, how fast, and at what offset from it.</summary>
    public class CameraTarget
    {
        public GameObject FollowTarget;
        public float FollowSpeed;
        public Vector2 FollowOffset;

        public CameraTarget(GameObject _followTarget, float _followSpeed, Vector2 _followOffset = default(Vector2))
        {
            FollowTarget = _followTarget;
            FollowSpeed = _followSpeed;
            FollowOffset = _followOffset;
        }

        public Vector2 Position { get { return FollowTarget.Position + FollowOffset; } }
    }

    /// <summary>Shakes the camera for Duration seconds, up to Magnitude pixels on each axis.</summary>
    public class CameraShake
    {
        public float Duration;
        public Vector2 Magnitude;
        public float Elapsed;

        public CameraShake(float _duration, Vector2 _magnitude)
        {
            Duration = _duration;
            Magnitude = _magnitude;
        }

        public bool Complete { get { return Elapsed >= Duration; } }
    }

    /// <summary>Moves a camera toward its target each frame and adds the running shakes.</summary>
    public class CameraController
    {
        private readonly Camera m_camera;
        private readonly List<CameraShake> m_shakes = new List<CameraShake>();

        public CameraTarget Target;
        /// <summary>How fast the camera closes on the target along X and Y, per second.</summary>
        public float m_xTweenSpeed;
        /// <summary>A follow offset kept aside by whoever changes the target's, to put back later.</summary>
        public Vector2 StoredOffset;

        public CameraController(Camera _camera)
        {
            m_camera = _camera;
        }

        public Camera Camera { get { return m_camera; } }

        /// <summary>The lowest the camera's view may reach (the bottom of its bounds).</summary>
        public float MaximumY
        {
            get { return m_camera.MaxPosition.Y; }
            set { m_camera.MaxPosition = new Vector2(m_camera.MaxPosition.X, value); }
        }

        /// <summary>Puts the camera on the target at once, without easing there.</summary>
        public void SetCamPosition(CameraTarget _target)
        {
            m_camera.Position = _target.Position;
        }

        /// <summary>Follows another object, at the given speed, keeping the offset.</summary>
        public void ChangeTarget(GameObject _target, float _speed)
        {
            Vector2 offset = Target != null ? Target.FollowOffset : Vector2.Zero;
            Target = new CameraTarget(_target, _speed, offset);
        }

        /// <summary>True once the camera is within the distance of where it is heading.</summary>
        public bool AtTarget(float _distance)
        {
            if (Target == null || Target.FollowTarget == null)
                return true;
            return Vector2.Distance(m_camera.Position, Target.Position) <= _distance;
        }

        public void FireShake(CameraShake _shake)
        {
            _shake.Elapsed = 0f;
            if (!m_shakes.Contains(_shake))
                m_shakes.Add(_shake);
        }

        public void Update()
        {
            if (Target != null && Target.FollowTarget != null)
            {
                m_xTweenSpeed = Target.FollowSpeed;
                float amount = MathHelper.Clamp(Target.FollowSpeed * Time.DeltaTime, 0f, 1f);
                m_camera.Position = Vector2.Lerp(m_camera.Position, Target.Position, amount);
            }

            Vector2 shake = Vector2.Zero;
            foreach (CameraShake running in m_shakes.ToArray())
            {
                running.Elapsed += Time.DeltaTime;
                if (running.Complete)
                {
                    m_shakes.Remove(running);
                    continue;
                }
                shake += new Vector2(DadMath.RandomRange(-1f, 1f) * running.Magnitude.X, DadMath.RandomRange(-1f, 1f) * running.Magnitude.Y);
            }
            m_camera.ShakeOffset = shake;
        }
    }
}
