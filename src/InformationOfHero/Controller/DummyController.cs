/*
 * Shows the character model for the chosen unit. SetUnit resets the position and rotation. It
 * picks the animator override controller and material whose asset names equal the unit's name, and
 * it restarts a timed sequence. Update then plays that sequence on real time, so it does not
 * depend on Time.timeScale. It sets Combat, fires Attack twice, and then stops.
 */
using UnityEngine;

namespace InformationOfHero.Controller
{
    [RequireComponent(typeof(Animator))]
    public class DummyController : MonoBehaviour
    {
        private Animator _animator;
        
        [SerializeField] private Vector3 _position = Vector3.zero;
        
        [SerializeField] private Vector3 _rotation = new Vector3(0, 180, 0);

        /// <summary>
        /// Real-time waits between steps, each measured from the previous step: Combat at about 1 s
        /// after SetUnit, Attack at about 2.5 s and again at about 5.5 s.
        /// </summary>
        private readonly float[] _waitTiming = {1, 1.5f, 3};

        private SkinnedMeshRenderer _skinnedMeshRenderer;

        private AnimatorOverrideController[] _animators;

        private Material[] _materials;
    
        private int _step;

        private float _time;

        private void Awake()
        {
            _animator = GetComponent<Animator>();

            _skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();

            _animators = Resources.LoadAll<AnimatorOverrideController>("Character/Animator/");
        
            _materials = Resources.LoadAll<Material>("Character/Materials/");
        }

        public void SetUnit(InitInfoPersonCharacter initInfoPersonCharacter)
        {
            _animator.runtimeAnimatorController = null;

            _step = 0;
        
            _time = Time.realtimeSinceStartup;

            transform.localPosition = _position;

            transform.rotation = Quaternion.Euler(_rotation);

            // Array.Find yields null when no asset name matches the unit's name.
            _animator.runtimeAnimatorController = System.Array.Find(_animators, animator => animator.name.Equals(initInfoPersonCharacter.name));

            _skinnedMeshRenderer.material = System.Array.Find(_materials, material => material.name.Equals(initInfoPersonCharacter.name));
        }

        private void Update()
        {
            if (_step >= _waitTiming.Length)
            {
                return;
            }

            if (Time.realtimeSinceStartup - _time > _waitTiming[_step])
            {
                _time = Time.realtimeSinceStartup;

                if (_step > 0)
                {
                    _animator.SetTrigger("Attack");
                }
                else
                {
                    _animator.SetBool("Combat", true);
                }

                ++_step;
            }
        }

        public void RunShell()
        {

        }

        public void RunPunch()
        {
            
        }
    }
}
