// Stand-in for the Unity engine: Animator; the current state's time advances with Time.deltaTime * speed
// while enabled, against the length of the controller's clip.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        private float time;

        public float speed { get; set; } = 1f;

        /// <summary>Setting a controller starts its clip from the beginning.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                time = 0;
            }
        }

        /// <summary>A trigger moves to the next state, which starts from its beginning.</summary>
        public void SetTrigger(string name)
        {
            time = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(m_Controller != null ? time / m_Controller.length : 0);
        }

        private void Update()
        {
            if (m_Controller != null)
            {
                time += Time.deltaTime * speed;
            }
        }
    }
}
