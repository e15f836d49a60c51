/*
 * Turns the design-time NodeObject markers in a scene into a playable level. Start instantiates
 * the engine prefab, waits one frame, then runs CreatePlayableScene. That method builds a
 * WELVEREX_NodeObject for each movable or static node and teleport prefabs for each entrance. It
 * then bakes paths, wires button mechanisms, copies the design parent links onto the new nodes,
 * destroys the design nodes, and spawns the player, camera and a level loader. nodeList and
 * buttonList are filled during generation and read by the later steps, so the call order in
 * CreatePlayableScene must be kept.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalvifen.Framework;
using WELVEREX;
using Jalvifen.Mechanics.Buttons;
using beyond.Common;
using Jalvifen.Mechanics;

namespace SelveLor
{
    public class LevelGenerator : MonoBehaviour
    {
        public GameObject engine;
        public GameObject playerPrefab;
        public GameObject cameraPrefab;
        public GameObject teleportationEntrancePrefab;
        public GameObject teleportationExitPrefab;
        public Vector3 cameraPlayerDistance;
        public Vector3 cameraEulerRotation;

        public Mesh nodeMesh;
        public Material moveableMat;
        public Material staticMat;
        public Material exitMat;
        

        public Button floorButton;

        IEnumerator Start()
        {
            // The engine is created before the one-frame wait, and the scene is generated only
            // after it.
            Instantiate( engine, Vector3.zero, Quaternion.identity );

            yield return null;

            CreatePlayableScene();
        }

        /// <summary>
        /// Method to create a level playable version from the level created in the design version of the level editor
        /// </summary>
        public void CreatePlayableScene( )
        {
            var list = GameObject.FindObjectsOfType<NodeObject>();
            // With no design nodes nothing is generated: no player, camera or loader.
            if( list == null ) return;
            if( list.Length == 0 ) return;

            var playerPosition = GenerateLevel( list );
            // Bakes over nodeList, which only CreateNode fills, so teleportation nodes are not
            // included.
            WELVEREX_PathAPI.BakePath( nodeList.ToArray() );


            // Buttons find their target nodes by id, so this must follow GenerateLevel, once every
            // node exists.
            CreateButtonMechanisms( );

            // The hierarchy is read from the design nodes' transforms, so it must run before
            // DestroyDesignNodes.
            ApplyHierarchy( list );
            
            DestroyDesignNodes( list );

            CreatePlayer( playerPosition ); // cria o jogador apos o nodo criado

            CreateCamera( playerPosition );

            // Create the level loader
            var levelLoader = new GameObject( "_loading" );
            levelLoader.AddComponent<LevelLoader>();
        }

        /// <summary>
        /// For each design node with a parent, moves the generated node with the same id under the
        /// generated node matching the parent's id. The parent must carry a NodeObject, and both
        /// ids must have been generated by CreateNode.
        /// </summary>
        private void ApplyHierarchy( NodeObject[]nodes )
        {
            foreach( var node in nodes )
            {
                if( node.transform.parent != null )
                {
                    Debug.LogFormat( "ApplyHierarchy {0}->{1}",node.id, node.transform.parent.GetComponent<NodeObject>().id );
                    WELVEREX_NodeObject.GetNodeWithId( node.id ).transform.SetParent( WELVEREX_NodeObject.GetNodeWithId( node.transform.parent.GetComponent<NodeObject>().id ).transform );
                }
            }
        }

        private void DestroyDesignNodes( NodeObject[] nodes ) 
        {
            foreach( var node in nodes )
            {
                // Unity's overloaded null check skips nodes whose objects have already been
                // destroyed.
                if( node != null )
                    Destroy( node.gameObject );
            }
        }


        /// <summary>
        /// Dispatches each design node by its type; any other type produces nothing. The last node
        /// flagged IsStartingNode sets the player position, and if none is flagged the player
        /// starts at the origin.
        /// </summary>
        private Vector3 GenerateLevel( NodeObject[]nodes )
        {
            var playerPosition = Vector3.zero;

            // Cleared so a repeated run does not keep nodes from an earlier generation.
            nodeList.Clear();

            foreach( var nodeObject in nodes )
            {
                switch( nodeObject.nodeType )
                {
                    case NODE_TYPE.MOVABLE:
                        CreateMoveableNode( nodeObject );
                        break;
                    case NODE_TYPE.STATIC:
                        CreateStaticNode( nodeObject );
                        break;
                    case NODE_TYPE.TELEPORTATION:
                        CreateTeleportation( nodeObject );
                        break;
                }
                if(nodeObject.IsStartingNode)
                    playerPosition = nodeObject.transform.position;
            }
            
            return playerPosition;
        }

        /// <summary>
        /// Only the entrance node builds the pair. The entrance prefab goes half a unit below the
        /// node, and the exit prefab one unit below TeleportationObject, which must be set. The
        /// entrance's TeleportationMechanism is then activated and pointed at the exit.
        /// </summary>
        private void CreateTeleportation(NodeObject nodeObject )
        {
            // cria somente o indicador se não for o fim da teleportação
            if( nodeObject.IsTeleportationEnd )
                return;

            var indicator = Instantiate( teleportationEntrancePrefab );
            indicator.transform.position = nodeObject.transform.position + Vector3.down * 0.5f;
            indicator.transform.rotation = nodeObject.transform.rotation;

            var exit = Instantiate( teleportationExitPrefab );
            exit.transform.position = nodeObject.TeleportationObject.transform.position + Vector3.down * 1f;
            exit.transform.rotation = nodeObject.TeleportationObject.transform.rotation;

            var mechanism = indicator.GetComponentInChildren<TeleportationMechanism>();
            mechanism.active = true;
            mechanism.locationTarget = exit.transform;
        }

        /// <summary>
        /// Builds a GameObject named after the design node and tagged Node, with mesh, material,
        /// box collider and a WELVEREX_NodeObject that carries the design id, and records it in
        /// nodeList. It returns the object inactive; callers activate it once their own components
        /// are added.
        /// </summary>
        private WELVEREX_NodeObject CreateNode( NodeObject nodeObject, Material material )
        {
            var obj = new GameObject( nodeObject.name )
            {
                tag = "Node",
                transform =
                    {
                        position = nodeObject.transform.position,
                        rotation = nodeObject.transform.rotation
                    }
            };
            // While the object is inactive, components added here do not get Awake or OnEnable, so
            // node.Id is set before WELVEREX_NodeObject runs them.
            obj.SetActive( false );

            obj.AddComponent<MeshFilter>().mesh = nodeMesh;
            obj.AddComponent<MeshRenderer>().material = material;
            obj.AddComponent<BoxCollider>();

            var node = obj.AddComponent<WELVEREX_NodeObject>();
            node.Id = nodeObject.id;

            nodeList.Add( node );

            return node;
        }

        private void CreateMoveableNode( NodeObject nodeObject )
        {
            var node = CreateNode( nodeObject, moveableMat );

            // NodeMechanismTrigger is added while the node is still inactive, and only then is the
            // node activated.
            node.gameObject.AddComponent<NodeMechanismTrigger>();
            node.gameObject.SetActive( true );

            // A transport mechanism gets its own root GameObject, named from the type and
            // distance, and is linked back to the node through mechanism.node.
            if( nodeObject.mechanismType != MECHANISM_TYPE.NULL )
            {
                var mechanismObject = new GameObject( string.Format( "{0} - {1}", nodeObject.mechanismType.ToString(), nodeObject.mechanismTransposition.ToString() ) );
                var mechanism = mechanismObject.AddComponent<TransportationMechanism>();

                // Any MECHANISM_TYPE other than the three listed leaves direction at its default.
                switch( nodeObject.mechanismType )
                {
                    case MECHANISM_TYPE.VERTICAL:
                        mechanism.direction = TRANSPOSE_DIRECTION.VERTICAL;
                        break;
                    case MECHANISM_TYPE.HORIZONTAL_X:
                        mechanism.direction = TRANSPOSE_DIRECTION.HORIZONTAL_X;
                        break;
                    case MECHANISM_TYPE.HORIZONTAL_Z:
                        mechanism.direction = TRANSPOSE_DIRECTION.HORIZONTAL_Z;
                        break;
                }

                mechanism.transposition = nodeObject.mechanismTransposition;
                // Every generated transport mechanism uses a duration of 0.2.
                mechanism.duration = 0.2f;

                mechanism.node = node;
            }   
        }

        private void CreateStaticNode( NodeObject nodeObject )
        {
            var node = CreateNode( nodeObject, staticMat );
            node.gameObject.SetActive( true );

            // The button is only instantiated here. Its mechanism is made later in
            // CreateButtonMechanisms, because the target node may not have been created yet.
            if( nodeObject.hasButton )
            {
                // Data builds a new NodeData on each read; only buttonData is used here.
                var data = nodeObject.Data.buttonData;

                var button = Instantiate( floorButton, node.transform );
                button.transform.localPosition = Vector3.zero;

                buttonList.Add( new Tuple<Button, ButtonData>( button, data ) ); 
            }
        }



        /// <summary>
        /// Each rotation button adds a RotationMehcanism to its target node and is initialised with
        /// it. The mechanism's index counter rises only for rotation buttons, so three rotation
        /// buttons get 0, 1 and 2. Other button mechanism types are skipped.
        /// </summary>
        private void CreateButtonMechanisms() 
        {
            int index = 0;
            foreach( var t in buttonList )
            {
                var button = t.first;
                var data = t.second;
                var node = WELVEREX_NodeObject.GetNodeWithId( data.nodeId );

                switch( data.mechanismType )
                {
                    case BUTTON_MECHANISM_TYPE.ROTATION:

                        button.Init( data, new[] { node.gameObject.AddComponent<RotationMehcanism>().Init( data.rotationDirection, index++ ) } );

                        break;
                }
            }
        }


        private GameObject CreateCamera(Vector3 playerPosition )
        {
            // The camera sits at the player start plus cameraPlayerDistance, with the fixed
            // rotation cameraEulerRotation.
            var camera = Instantiate( cameraPrefab, playerPosition + cameraPlayerDistance, Quaternion.Euler( cameraEulerRotation ) );
            camera.name = "Main Camera Rig";

            return camera;
        }

        private GameObject CreatePlayer(Vector3 playerPosition)
        {
            var player = Instantiate( playerPrefab, playerPosition, Quaternion.identity );
            player.name = "Player";

            return player;
        }

        /// <summary>
        /// Generated nodes, filled by CreateNode and passed to BakePath.
        /// </summary>
        List<WELVEREX_NodeObject> nodeList = new List<WELVEREX_NodeObject>();
        /// <summary>
        /// Each instantiated button paired with its data, filled by CreateStaticNode and consumed
        /// by CreateButtonMechanisms.
        /// </summary>
        List<Tuple<Button, ButtonData>> buttonList = new List<Tuple<Button, ButtonData>>();
    }
}
