/*
 * Builds a hair physics setup from tagged scene objects on the first Update, guarded by manager
 * being null. It adds a PhysicalBoneManager here and turns the HairTest object into a bone root
 * with its stiffness, air friction and radius. It freezes the hairPlait_L bone, gives the Sphere
 * object a collider of radius 0.5 registered as a global collider, and adds a wind zone to the
 * Wind object.
 */
using UnityEngine;

using MelroNex;

public class DynamicalSetup : MonoBehaviour
{
    private PhysicalBoneManager manager;
    private PhysicalBone hairRoot;
    private BoneAttribute attribute;
    private GameObject sphere;
    private SphereCollider sphereCollider;
    private GameObject wind;
	private PhysicalBoneCollider spherePhyCollider;
    
    void Start ()
    {
        
    }
    
	void Update ()
    {
		if( manager == null )
		{
            // physical bone manager
            manager = gameObject.AddComponent<PhysicalBoneManager>();
        
            // physical bone setup
            hairRoot = GameObject.FindGameObjectWithTag( "HairTest" ).AddComponent<PhysicalBone>();
            hairRoot.Initialize();
            manager.addBoneRoot( hairRoot );
            hairRoot.stiffness = 10;
            hairRoot.airFriction = 14;
            hairRoot.radius = 0.04f;
        
            attribute = hairRoot.getBoneAttribute( "hairPlait_L" );
            // A missing attribute entry is replaced by a new default one, so the freeze is always
            // stored.
            if( attribute == null )
                attribute = new BoneAttribute();
            attribute.freezed = true;
            hairRoot.setBoneAttribute( "hairPlait_L", attribute );

            //physical bone collider setup
            sphere = GameObject.FindGameObjectWithTag( "Sphere" );
            sphereCollider = sphere.AddComponent<SphereCollider>();
            sphereCollider.radius = 0.5f;
            
            spherePhyCollider = sphere.AddComponent<PhysicalBoneCollider>();
            manager.addGlobalCollider( spherePhyCollider );
            
            //physical wind zone setup
            wind = GameObject.FindGameObjectWithTag( "Wind" );
            wind.AddComponent<PhysicalBoneWindZone>();
        }
	}
}
