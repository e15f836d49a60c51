using UnityEngine;
using System.Collections;
using Prime31;

namespace Jalvifen.Mechanics
{
    public class RotationMehcanism : TransformMechanism
    {
        private const int GHOST_ROTATION_STEP = 10;
        private readonly int GroupTextureShaderId = Shader.PropertyToID("_GroupTexture");
        private readonly int GroupTexturePowerShaderId = Shader.PropertyToID("_GroupTexturePower");

        [SerializeField] ROTATION_DIRECTION direction = ROTATION_DIRECTION.CW;
        [SerializeField] private int m_GroupTextureIndex = default(int);
        [SerializeField] private MeshRenderer[] m_MeshRenderers = default(MeshRenderer[]);

        private enum ANGLE_QUANTUM
        {
            IDENTITY = 0,
            QUARTER = 90,
            HALF = 180,
            QUARTER_PAST = 270
        }

        private void Start()
        {
            Init(direction, m_GroupTextureIndex);
        }

        private void InitMaterial(MeshRenderer meshRenderer)
        {
            meshRenderer.material.SetTexture(GroupTextureShaderId, Framework.Engine.Settings.DynamicCubeSettings.GroupTextures[m_GroupTextureIndex]);
            meshRenderer.material.SetFloat(GroupTexturePowerShaderId, 1f);
        }

        public RotationMehcanism Init(ROTATION_DIRECTION direction, int groupIndex)
        {
            m_GroupTextureIndex = groupIndex;
            this.direction = direction;
            nodeObjectToBakeList = new System.Collections.Generic.List<WELVEREX_NodeObject>();
            ghostColliderCheclList = new System.Collections.Generic.List<GhostColliderCheck>();
            GameObject _ghostPivot = new GameObject("ghost pivot");
            ghostPivotTransform = _ghostPivot.transform;
            ghostPivotTransform.position = transform.position;
            ghostPivotTransform.rotation = transform.rotation;
            foreach (WELVEREX_NodeObject nodeObject in transform.GetComponentsInChildren<WELVEREX_NodeObject>())
            {
                nodeObjectToBakeList.Add(nodeObject);
                GameObject _ghost = new GameObject("ghost");
                _ghost.AddComponent<GhostColliderCheck>();
                _ghost.GetComponent<GhostColliderCheck>().Init(nodeObject.transform, this);
                _ghost.transform.parent = ghostPivotTransform;
                ghostPivotTransform.parent = transform;
                ghostColliderCheclList.Add(_ghost.GetComponent<GhostColliderCheck>());
                InitMaterial(nodeObject.GetComponent<MeshRenderer>());
            }
            for (int i = 0; i < m_MeshRenderers.Length; i++)
            {
                InitMaterial(m_MeshRenderers[i]);
            }
            return this;
        }

        public override bool Behave()
        {
            if (NodeMechanismBehaviour.inProgress && !ignoreNodeMechanismProgress)
            {
                return false;
            }
            if (behaveIsDone)
            {
                inProgress = true;
                behaveIsDone = false;
                Rotate();
                return true;
            }
            return false;
        }

        float Rotate()
        {
            StartCoroutine(RotateIEnumerator());
            return Framework.Engine.Settings.Rotation.RotationDuration;
        }


        IEnumerator RotateIEnumerator()
        {
            hasBlocked = false;
            isChecking = true;
            WELVEREX_PathAPI.ClearPath(nodeObjectToBakeList.ToArray());
            int _rotateGoal = WELVEREX_Tools.AngleQuantization(transform.localEulerAngles.y);
            int _initAngle = _rotateGoal;
            Vector3 _axis = Vector3.up;
            switch (direction)
            {
                case ROTATION_DIRECTION.CW:
                    _rotateGoal += ((int)ANGLE_QUANTUM.QUARTER);
                    _axis = Vector3.up;
                    break;
                case ROTATION_DIRECTION.CCW:
                    _rotateGoal -= ((int)ANGLE_QUANTUM.QUARTER);
                    _axis = Vector3.down;
                    break;
            }
            float _angleStep = (float)ANGLE_QUANTUM.QUARTER / Framework.Engine.Settings.Rotation.RotationDuration;
            float _angleCounter = 0;
            bool _rotate = true;
            while (_rotate)
            {
                _angleCounter += _angleStep * Time.deltaTime;
                if (_angleCounter > (float)ANGLE_QUANTUM.QUARTER)
                {
                    _rotate = false;
                }
                else
                {
                    transform.Rotate(_axis, _angleStep * Time.deltaTime);
                }
                if (hasBlocked)
                {
                    break;
                }
                yield return null;
            }
            if (hasBlocked)
            {
                float _reverseRotateGoal = _angleCounter;
                _rotateGoal = _initAngle;
                _angleCounter = 0;
                while (_rotate)
                {
                    _angleCounter += _angleStep * Time.deltaTime;
                    if (_angleCounter > _reverseRotateGoal)
                    {
                        _rotate = false;
                    }
                    else
                    {
                        transform.Rotate(_axis * -1, _angleStep * Time.deltaTime);
                    }
                    yield return null;
                }
            }
            transform.localEulerAngles = new Vector3(0, _rotateGoal, 0);
            WELVEREX_PathAPI.BakePath(nodeObjectToBakeList.ToArray());
            yield return null;
            isChecking = false;
            inProgress = false;
            behaveIsDone = true;
        }

        //! PATHFINDING is very energy-consuming for huge amount of cubes, baking after a node mechanism
        //! is finished works well. however, here we want the rotation to have pre-bake and post-bake.
        //! thus, we need a GHOST which can handle rotation, allow register(onTriggerEnter) and give hit
        //! feedback back to central points.
        //! concept, 
        //! 1) each child node object has a ghost object as a physical representation of its alive object.
        //! 2) position of ghost is by default aligned with its alive object, wherever the parent is rotate.
        //! 3) hit detection of node objects is calculated by ghost physical register.
        //! 4) ghost and its physical components will be instaciate as a child object of a "ghost pivot" object.
        //! 5) entities in charge of central detection flip their information(blocked or not)
        //! 5) ground truth of all pathfinding is still the alive node object. controller take decision based on the ghost result.
        //! 6) at the end of 90 degree rotation, the rotation snaps to an increment of 90 degree and the path is rebaked based on the snapped position.
        //! 7) if the rotation detect a blockage, roll back all node objects to their original rotation, rebake the path, reset everything and wait for order.
    }
}
