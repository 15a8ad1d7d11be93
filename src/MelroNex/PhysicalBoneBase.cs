/*
 * Simulates one bone as a tip point (bonePos) held at a fixed distance from the transform's pivot,
 * then turns the transform so that boneAxis points at that tip. DoUpdate is the main step. It
 * integrates the tip Verlet-style over `loop` substeps, then applies an angle limit, collisions
 * with external colliders and with lower-id bones, and friction from the last collider touched.
 * preSmoothUpdate stores prevBPos2 from the prevBPos that DoUpdate saved, and smoothUpdate blends
 * from prevBPos2 toward bonePos to aim the bone between steps. simpleUpdate re-aims at bonePos
 * with no integration. Every routine except DoSelfSphereCollision works in a shifted space: the
 * world position minus globalPosition, plus globalPosition scaled per axis by globalVelocityScale.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace MelroNex
{
    public class PhysicalBoneBase
    {

        public GameObject gameObject;

        public Transform transform;

        /// <summary>
        /// Every step rescales the pivot-to-tip vector back to this length, so the tip always moves
        /// on a sphere around the pivot.
        /// </summary>
        protected float bLength;//ボーン長さ　重力計算処理の際の長さ決定に使用

        /// <summary>
        /// prevPosition is the shifted pivot position at the end of the last DoUpdate, used to
        /// interpolate the pivot across substeps. prevBPos is bonePos at the start of the last
        /// DoUpdate. prevBPos2 is prevBPos plus fixMotion, set in preSmoothUpdate and used as the
        /// blend start in smoothUpdate.
        /// </summary>
        public Vector3 prevPosition, prevBPos, prevBPos2;

        /// <summary>
        /// Written at the end of each DoUpdate as the bone's final world rotation.
        /// </summary>
        protected Quaternion prevRotation;

        protected Quaternion tRot;

        /// <summary>
        /// Holds bonePos from the previous substep, so bonePos - tmpBPos is the displacement that
        /// carries inertia into the next substep.
        /// </summary>
        protected Vector3 tmpBPos;//boneが計算される前のboneの位置

        public Vector3 bonePos;//計算後のボーン位置 現在位置

        /// <summary>
        /// Besides serving as the rest tip position, self collision compares oriPos between bones
        /// to skip pairs that already overlap at rest.
        /// </summary>
        public readonly Vector3 oriPos;//基準のポーズ的な処理の際に使う 力と対になる処理　ここでは固定したい角度にする値
        /// <summary>
        /// World direction from pivot to tip captured at construction and never rotated afterwards,
        /// so the angle limit in DoUpdate is measured against this fixed direction.
        /// </summary>
        public readonly Vector3 oriVec;

        /// <summary>
        /// Working candidate for the new tip position, rebuilt each substep and each smoothUpdate.
        /// </summary>
        protected Vector3 pBPos = Vector3.zero;

        /// <summary>
        /// Reset at the start of every collision pass and incremented once per contact, so it
        /// counts contacts of the latest substep only.
        /// </summary>
        public int contactColliderCount = 0;

        /// <summary>
        /// Caches Mathf.Pow(energyDecay, deep); it is recomputed only when energyDecay differs from
        /// prevEnergyDecay.
        /// </summary>
        protected float energyValue;//energyDecayとdeepを参照し動的に値を計算　計算回数を減らすことで速度向上

        protected float prevEnergyDecay;
        //前frameのエナジー減衰具合

        public readonly int deep;//木構造の深さ(親子の深さ)

        public readonly int id;

        protected Quaternion oriRotation;//ローカルの回転(作成時の回転を保存)

        protected Vector3 oriPosition;//ローカルのPositionを保存

        /// <summary>
        /// Every collider routine except DoSelfSphereCollision sets this field when it pushes the
        /// tip. It is cleared when a re-test at 1.1 times the radius no longer moves the tip.
        /// Friction is applied only while it is non-null.
        /// </summary>
        private PhysicalBoneCollider contactCollider;//摩擦処理の際の数秒前に接触していた当たり判定の保存

        public BoneAttribute attribute;

        /// <summary>
        /// Captures the rest state. All previous and working positions start at bonePos, bLength is
        /// the pivot-to-tip distance, and the local rotation and position are saved so later
        /// updates can rebuild the pose from them.
        /// </summary>
        public PhysicalBoneBase(Transform transform, BoneAttribute attribute, Vector3 bonePos, int boneDeep, int boneID)
        {
            this.transform = transform;

            gameObject = transform.gameObject;

            this.attribute = attribute;

            this.bonePos = bonePos;

            tmpBPos = bonePos;

            prevBPos = bonePos;

            prevBPos2 = bonePos;

            pBPos = bonePos;

            oriPos = bonePos;

            oriVec = bonePos - transform.position;

            prevPosition = transform.position;

            bLength = Vector3.Distance(transform.position, bonePos);

            oriRotation = transform.localRotation;

            oriPosition = transform.localPosition;

            deep = boneDeep;

            id = boneID;
        }

        /// <summary>
        /// Aims the bone without integrating or changing bonePos. The target is the point at
        /// fraction dt between prevBPos2 and bonePos, plus fixMotion; it is scaled per axis,
        /// brought to bone length, kept in the rotAxis plane and angle-limited.
        /// </summary>
        public void smoothUpdate(Vector3 rotAxis, float maxAngle, Vector3 boneAxis, Vector3 globalPosition, Vector3 globalVelocityScale, Vector3 fixMotion,float dt)
        {
            Vector3 cPos = globalPosition;
            cPos.x = cPos.x * globalVelocityScale.x;
            cPos.y = cPos.y * globalVelocityScale.y;
            cPos.z = cPos.z * globalVelocityScale.z;
            fixMotion.x = fixMotion.x * globalVelocityScale.x;
            fixMotion.y = fixMotion.y * globalVelocityScale.y;
            fixMotion.z = fixMotion.z * globalVelocityScale.z;
            // Example: with globalPosition (10,0,0) and globalVelocityScale (0,1,1), cPos is zero
            // and position is the world position shifted by -10 on x. Moving globalPosition along
            // x then leaves stored positions unchanged, while a scale of 1 keeps the world value
            // on that axis.
            Vector3 position = transform.position - globalPosition + cPos;
            // Restores the rest local rotation first, so the rotation below is applied on top of
            // the rest pose instead of piling up across calls.
            transform.localRotation = Quaternion.identity * oriRotation;
            pBPos = Vector3.Lerp(prevBPos2, bonePos,dt)+fixMotion;
            pBPos = (pBPos - position).normalized * bLength + position;
            // A non-zero rotAxis removes the tip's offset along that axis from the plane through
            // the pivot, so the bone can swing only within that plane.
            if (rotAxis != Vector3.zero)
            {
                var rotAxisPlane = new Plane(rotAxis, position);
                pBPos -= rotAxisPlane.normal * rotAxisPlane.GetDistanceToPoint(pBPos);
            }
            Quaternion rotation = Quaternion.FromToRotation(transform.TransformDirection(boneAxis), pBPos - position);
            // A maxAngle of 180 or more turns the limit off. Otherwise Quaternion.Lerp with t =
            // maxAngle / angle pulls the turn back: a 60 degree turn with a 30 degree limit uses t
            // = 0.5, which gives roughly 30 degrees.
            if (maxAngle < 180)
            {
                var angle = Quaternion.Angle(Quaternion.identity, rotation);
                if (angle > maxAngle)
                {
                    rotation = Quaternion.Lerp(Quaternion.identity, rotation, maxAngle / angle);
                }
            }
            // Multiplying on the left applies the world-space turn after the current rotation,
            // swinging boneAxis onto the target direction.
            transform.rotation = rotation * transform.rotation;
        }
        /// <summary>
        /// Same aiming as smoothUpdate, but the target is bonePos itself. When rotAxis is non-zero,
        /// bonePos is also flattened into the rotAxis plane.
        /// </summary>
        public void simpleUpdate(Vector3 rotAxis, float maxAngle, Vector3 boneAxis, Vector3 globalPosition, Vector3 globalVelocityScale)
        {
            Vector3 cPos = globalPosition;
            cPos.x = cPos.x * globalVelocityScale.x;
            cPos.y = cPos.y * globalVelocityScale.y;
            cPos.z = cPos.z * globalVelocityScale.z;
            Vector3 position = transform.position - globalPosition + cPos;
            transform.localRotation = Quaternion.identity * oriRotation;
            if (rotAxis != Vector3.zero)
            {
                var rotAxisPlane = new Plane(rotAxis, position);
                bonePos -= rotAxisPlane.normal * rotAxisPlane.GetDistanceToPoint(bonePos);
            }
            Quaternion rotation = Quaternion.FromToRotation(transform.TransformDirection(boneAxis), bonePos - position);
            if (maxAngle < 180)
            {
                var angle = Quaternion.Angle(Quaternion.identity, rotation);
                if (angle > maxAngle)
                {
                    rotation = Quaternion.Lerp(Quaternion.identity, rotation, maxAngle / angle);
                }
            }
            transform.rotation = rotation * transform.rotation;
        }

        /// <summary>
        /// The full simulation step. The tip is advanced `loop` times against a pivot moving from
        /// prevPosition to the current pivot, then the transform is aimed at it. bone,
        /// localColliders and, when useFriction is set, the contact logic are read every substep,
        /// so localColliders must not be null.
        /// </summary>
        public void DoUpdate(float gravity, float energyDecay, float mass, float stiffness, float airFriction, float gRadius, float radiusScale,
            Vector3 rotAxis, float maxAngle, Vector3 boneAxis,
            Vector3 force,
            Vector3 globalVelocityScale, bool selfCollision, PhysicalBoneBase[] bone,
            bool useFriction, List<PhysicalBoneCollider> globalColliders, List<PhysicalBoneCollider> localColliders, float loop,
            Vector3 globalPosition, Vector3 rootPosition,
            float dt)
        {
            float radius = gRadius;
            Vector3 cPos = globalPosition;
            cPos.x = cPos.x * globalVelocityScale.x;
            cPos.y = cPos.y * globalVelocityScale.y;
            cPos.z = cPos.z * globalVelocityScale.z;

            Vector3 position = transform.position - globalPosition + cPos;

            prevBPos = bonePos;

            // Per-bone attributes replace only mass, stiffness and airFriction; gravity,
            // energyDecay and the rest stay global.
            if (attribute.useIndividualAttribute)
            {
                mass = attribute.mass;
                stiffness = attribute.stiffness;
                airFriction = attribute.airFriction;
            }

            if (attribute.useIndividualRadius)
            {
                radius = attribute.radius;
            }
            radius *= radiusScale;

            // loop is a float, so for positive values the body runs ceil(loop) times and nothing
            // runs at 0. With loop 2 the pivot fractions are 0.5 and 1.0. With 2.5 they are 0.4,
            // 0.8 and 1.2, and Vector3.Lerp clamps the last one to 1.
            for (int lo = 0; lo < loop; lo++)
            {
                // Resetting each substep makes rot below the rest orientation under the parent's
                // current pose, which is where stiffness pushes.
                transform.localRotation = Quaternion.identity * oriRotation;

                Vector3 position2 = Vector3.Lerp(prevPosition, position, (lo + 1) / loop);
                Quaternion rot = transform.rotation;
                float dtdt = dt * dt;
                // Displacement over the previous substep; dividing by dt gives the velocity that
                // air friction opposes.
                var dif = (bonePos - tmpBPos);

                Vector3 velocity = dif / dt;//現在速度
                // force2 is treated as an acceleration: stiffness pulls along boneAxis in the rest
                // orientation, and air friction opposes velocity.
                Vector3 force2 = rot * (boneAxis * stiffness);
                force2 += -velocity * airFriction;

                if (energyDecay != prevEnergyDecay)
                {
                    energyValue = Mathf.Pow(energyDecay, deep);
                    prevEnergyDecay = energyDecay;
                }

                // Deeper bones keep less inertia when energyDecay is below 1. Example: energyDecay
                // 0.9 at deep 3 keeps 0.729 of the previous displacement.
                dif *= energyValue;
                force2 += new Vector3(0, -gravity, 0);
                force2 += force;

                pBPos = bonePos;//PhysicsPosition

                // Verlet step: current position plus damped displacement plus acceleration times
                // dt squared. Example: gravity 9.8 alone with dt 0.02 lowers the tip by 0.00392.
                pBPos += dif + force2 * dtdt;
                // Projects the candidate back onto the sphere of radius bLength around the
                // interpolated pivot.
                pBPos = (pBPos - position2).normalized * bLength + position2;

                // Friction acts only after some collider was recorded, so the first contact
                // substep slides freely. Adding globalPosition and subtracting cPos turns shifted
                // coordinates back into world coordinates for the collider.
                if (useFriction && contactCollider != null)
                {
                    Vector3 fric = getColliderFriction(bonePos + globalPosition - cPos, mass, force2, dif.magnitude, contactCollider);
                    if (fric != Vector3.zero)
                    {
                        Vector3 coliNormal = getColliderNormal(bonePos + globalPosition - cPos, contactCollider);
                        // Tangential part of force2: force2 minus its component along the surface
                        // normal.
                        Vector3 normalPlaneForce = force2 - (Vector3.Dot(force2, coliNormal) / coliNormal.magnitude * coliNormal.magnitude * coliNormal);
                        // The step taken this substep is split into a normal part, which is kept,
                        // and a tangential part, which friction scales down.
                        Vector3 position2PplaneForce = pBPos - bonePos;
                        Vector3 normalProjectPosition2PplaneForce = (Vector3.Dot(position2PplaneForce, coliNormal) / (coliNormal.magnitude * coliNormal.magnitude)) * coliNormal;
                        // The tangential step is scaled by 1 - |fric| / |tangential force|. With
                        // friction 3 against a tangential force of 4 the tip keeps 25% of its
                        // slide. Vector3.Lerp clamps t, so friction at or above the force stops
                        // sliding entirely.
                        pBPos = bonePos + Vector3.Lerp(Vector3.zero, position2PplaneForce - normalProjectPosition2PplaneForce, (1 - (fric.magnitude / normalPlaneForce.magnitude))) + normalProjectPosition2PplaneForce;
                        pBPos = (pBPos - position2).normalized * bLength + position2;
                    }
                }

                // When the tip leaves the cone of half-angle maxAngle around oriVec, it is rebuilt
                // as the axial component along oriVec plus a perpendicular component of length
                // axial * tan(maxAngle), which sits exactly on the cone.
                if (maxAngle < 180)
                {
                    Vector3 Vec = pBPos - position2;
                    float angle = Quaternion.Angle(Quaternion.identity, Quaternion.FromToRotation(oriVec, Vec));
                    if (angle > maxAngle)
                    {
                        Vector3 nForce2 = pBPos - position2;
                        Vector3 projectOntoXZ = (Vector3.Dot(nForce2, oriVec) / Vector3.Dot(oriVec, oriVec)) * oriVec;
                        Vector3 projectOntoY = (pBPos - (projectOntoXZ + position2)).normalized * (projectOntoXZ.magnitude * Mathf.Tan(Mathf.Deg2Rad * maxAngle));
                        pBPos = projectOntoY + (projectOntoXZ + position2);
                        // Past 90 degrees the axial component points against oriVec. For limits
                        // under 90 the axial part is flipped back to the front side. For limits
                        // over 90 the tangent is negative and has reversed the perpendicular part,
                        // so that part is flipped back instead.
                        if (angle > 90)
                        {
                            if (maxAngle < 90)
                            {
                                pBPos += -2 * projectOntoXZ;
                            }
                            else
                            {
                                pBPos += -2 * projectOntoY;
                            }
                        }
                        else
                        {
                            if (maxAngle > 90)
                            {
                                pBPos += -2 * projectOntoY;
                                pBPos += -2 * projectOntoXZ;
                            }
                        }
                        pBPos = (pBPos - position2).normalized * bLength + position2;
                    }
                }

                // Global colliders are tested first, then local ones, then other bones; each test
                // starts from the position left by the previous one. Global and local collider
                // results are converted to world space for the test and shifted back afterwards.
                contactColliderCount = 0;
                if (globalColliders != null)
                {
                    for (int col = 0; col < globalColliders.Count; col++)
                    {
                        pBPos = DoCollision(pBPos + globalPosition - cPos, bonePos + globalPosition - cPos, position2 + globalPosition - cPos, rootPosition, radius, globalColliders[col]) - globalPosition + cPos;
                    }
                }
                for (int col = 0; col < localColliders.Count; col++)
                {
                    pBPos = DoCollision(pBPos + globalPosition - cPos, bonePos + globalPosition - cPos, position2 + globalPosition - cPos, rootPosition, radius, localColliders[col]) - globalPosition + cPos;
                }
                // Each bone pair is handled only by the bone with the higher id. Pairs whose rest
                // tips are already closer than the combined radii are skipped, so neighbours that
                // overlap at rest do not push each other apart.
                if (selfCollision)
                {
                    for (int bo = 0; bo < bone.Length; bo++)
                    {
                        if (bone[bo] == null) continue;
                        if (bone[bo].id >= id) continue;
                        var r = ((!bone[bo].attribute.useIndividualRadius) ? gRadius : bone[bo].attribute.radius) * radiusScale;
                        if (Vector3.Distance(oriPos, bone[bo].oriPos) < radius + r) continue;
                        pBPos = DoSelfSphereCollision(pBPos, position2, radius, bone[bo].bonePos, r);
                    }
                }
                // Retesting the remembered collider with a 10% larger radius decides whether
                // contact still holds. If the tip would not move, the collider is forgotten and
                // friction stops. A null contactCollider returns the position unchanged, so it
                // stays null.
                if (useFriction)
                {
                    if (pBPos == DoCollision(pBPos + globalPosition - cPos, bonePos + globalPosition - cPos, position2 + globalPosition - cPos, rootPosition, radius * 1.1f, contactCollider) - globalPosition + cPos)
                        contactCollider = null;
                }

                // Shifts the history so the next substep's displacement is this substep's move.
                tmpBPos = bonePos;
                bonePos = pBPos;
            }

            // The rotAxis plane is applied only once, after all substeps, and no angle clamp is
            // applied here because each substep already enforced the limit.
            if (rotAxis != Vector3.zero)
            {
                var rotAxisPlane = new Plane(rotAxis, position);
                bonePos -= rotAxisPlane.normal * rotAxisPlane.GetDistanceToPoint(bonePos);
            }

            Quaternion rotation = Quaternion.FromToRotation(transform.TransformDirection(boneAxis), bonePos - position);
            transform.rotation = rotation * transform.rotation;

            // Stored for the next call so its substeps can interpolate the pivot from here.
            prevPosition = position;
            prevRotation = transform.rotation;
        }
        /// <summary>
        /// Sets the blend start for smoothUpdate to prevBPos plus scaled fixMotion, flattened into
        /// the rotAxis plane. It restores the rest local position and aims the bone there. Unlike
        /// the other updates, it does not reset localRotation first.
        /// </summary>
        public void preSmoothUpdate(Vector3 rotAxis, float maxAngle, Vector3 boneAxis, Vector3 globalVelocityScale, Vector3 globalPosition, Vector3 fixMotion)
        {
            Vector3 cPos = globalPosition;
            cPos.x = cPos.x * globalVelocityScale.x;
            cPos.y = cPos.y * globalVelocityScale.y;
            cPos.z = cPos.z * globalVelocityScale.z;
            fixMotion.x = fixMotion.x * globalVelocityScale.x;
            fixMotion.y = fixMotion.y * globalVelocityScale.y;
            fixMotion.z = fixMotion.z * globalVelocityScale.z;
            Vector3 position = transform.position - globalPosition + cPos;
            prevBPos2 = prevBPos + fixMotion;
            if (rotAxis != Vector3.zero)
            {
                var rotAxisPlane = new Plane(rotAxis, position);
                prevBPos2 -= rotAxisPlane.normal * rotAxisPlane.GetDistanceToPoint(prevBPos2);
            }
            transform.localPosition = oriPosition;
            Quaternion rotation = Quaternion.FromToRotation(transform.TransformDirection(boneAxis), prevBPos2 - position);
            transform.rotation = rotation * transform.rotation;
        }

        /// <summary>
        /// Returns the outward surface normal at a world position, or zero for a null collider. For
        /// a capsule, points beyond either end use the direction from that end's cap centre;
        /// otherwise the double cross product keeps only the part of e1 perpendicular to the axis.
        /// For a terrain, x and z are turned into 0..1 fractions of the terrain size. For a box,
        /// the normal runs from the clamped closest point, so a point inside gives zero.
        /// </summary>
        private Vector3 getColliderNormal(Vector3 position, PhysicalBoneCollider collider)
        {
            Vector3 normal = Vector3.zero;
            if (collider == null) return normal;
            switch (collider.colliderType)
            {
                case PhysicalBoneCollider.ColliderTypes.Sphere:
                    normal = (position - collider.position).normalized;
                    break;
                case PhysicalBoneCollider.ColliderTypes.Capsule:
                    Vector3 axis = (collider.GetCylinderAxisRotation() * Vector3.forward).normalized * collider.length;
                    Vector3 e1 = position - (collider.position - axis / 2);
                    Vector3 e2 = position - (collider.position + axis / 2);

                    if (Vector3.Dot(e1, axis) < 0)
                        normal = (position - collider.position + axis / 2).normalized;
                    else if (Vector3.Dot(e2, -axis) < 0)
                        normal = (position - collider.position - axis / 2).normalized;
                    else
                        normal = Vector3.Cross(Vector3.Cross(axis, e1), axis).normalized;
                    break;
                case PhysicalBoneCollider.ColliderTypes.Terrain:
                    normal = collider.terCollider.terrainData.GetInterpolatedNormal((position.x - collider.terCollider.transform.position.x) / collider.terCollider.terrainData.size.x, (position.z - collider.terCollider.transform.position.z) / collider.terCollider.terrainData.size.z);
                    break;
                case PhysicalBoneCollider.ColliderTypes.Box:
                    Vector3 pos = collider.transformInverse(position);
                    Vector3 colPos = Vector3.zero;
                    float p = pos.x;
                    if (p > collider.halfSize.x) p = collider.halfSize.x;
                    if (p < -collider.halfSize.x) p = -collider.halfSize.x;
                    colPos.x = p;
                    p = pos.y;
                    if (p > collider.halfSize.y) p = collider.halfSize.y;
                    if (p < -collider.halfSize.y) p = -collider.halfSize.y;
                    colPos.y = p;
                    p = pos.z;
                    if (p > collider.halfSize.z) p = collider.halfSize.z;
                    if (p < -collider.halfSize.z) p = -collider.halfSize.z;
                    colPos.z = p;
                    normal = (collider.transform(pos) - collider.transform(colPos)).normalized;
                    break;
            }
            return normal;
        }
        /// <summary>
        /// Coulomb friction for the given mass and acceleration. It returns zero when the collider
        /// has no material or when the force does not press into the surface. The normal starts as
        /// up and is used unchanged for types the switch does not handle.
        /// </summary>
        private Vector3 getColliderFriction(Vector3 position, float mass, Vector3 accel, float velocity, PhysicalBoneCollider collider)
        {
            Vector3 fric = Vector3.zero;
            Vector3 normal = Vector3.up;
            PhysicMaterial mat = collider.material;
            if (collider == null) return fric;
            Vector3 force = mass * accel;//mass[kg] * accel[m/s^2]

            if (mat == null) return fric;
            switch (collider.colliderType)
            {
                case PhysicalBoneCollider.ColliderTypes.Sphere:
                    normal = (position - collider.position).normalized;
                    break;
                case PhysicalBoneCollider.ColliderTypes.Capsule:
                    Vector3 axis = (collider.GetCylinderAxisRotation() * Vector3.forward).normalized * collider.length;
                    Vector3 e1 = position - (collider.position - axis / 2);
                    Vector3 e2 = position - (collider.position + axis / 2);

                    if (Vector3.Dot(e1, axis) < 0)
                        normal = (position - collider.position + axis / 2).normalized;
                    else if (Vector3.Dot(e2, -axis) < 0)
                        normal = (position - collider.position - axis / 2).normalized;
                    else
                        normal = Vector3.Cross(Vector3.Cross(axis, e1), axis).normalized;
                    break;
                case PhysicalBoneCollider.ColliderTypes.Terrain:
                    normal = collider.terCollider.terrainData.GetInterpolatedNormal((position.x - collider.terCollider.transform.position.x) / collider.terCollider.terrainData.size.x, (position.z - collider.terCollider.transform.position.z) / collider.terCollider.terrainData.size.z);
                    break;
                case PhysicalBoneCollider.ColliderTypes.Box:
                    Vector3 pos = collider.transformInverse(position);
                    Vector3 colPos = Vector3.zero;
                    float p = pos.x;
                    if (p > collider.halfSize.x) p = collider.halfSize.x;
                    if (p < -collider.halfSize.x) p = -collider.halfSize.x;
                    colPos.x = p;
                    p = pos.y;
                    if (p > collider.halfSize.y) p = collider.halfSize.y;
                    if (p < -collider.halfSize.y) p = -collider.halfSize.y;
                    colPos.y = p;
                    p = pos.z;
                    if (p > collider.halfSize.z) p = collider.halfSize.z;
                    if (p < -collider.halfSize.z) p = -collider.halfSize.z;
                    colPos.z = p;
                    normal = (collider.transform(pos) - collider.transform(colPos)).normalized;
                    break;
            }
            if (Vector3.Dot(-normal, force) <= 0) return fric;

            // Splits the force into a pressing part along -normal and a sliding part in the
            // surface plane.
            Vector3 normalProjectForce = (Vector3.Dot(force, -normal) / (normal.magnitude * normal.magnitude)) * -normal;
            Vector3 planeForce = force - normalProjectForce;

            // The speed here is the caller's displacement length per substep, not divided by dt.
            // Static friction is capped: with mass 1, a pressing force of 10 and a coefficient of
            // 0.5 the limit is 5, so a sliding force of 3 is cancelled exactly.
            if (velocity < 0.001f)//OnlyStaticFuriction
            {
                Vector3 sFric = mat.staticFriction * normalProjectForce.magnitude * -planeForce.normalized;
                fric = (sFric.magnitude > planeForce.magnitude) ? -planeForce : sFric;
            }
            else//DynamicFriction
            {
                // Kinetic friction is not capped and always opposes the sliding direction.
                fric = mat.dynamicFriction * normalProjectForce.magnitude * -planeForce.normalized;
            }

            return fric;
        }

        /// <summary>
        /// Coarse reject: nothing happens when the point is farther from the collider centre than
        /// PERadius plus the bone radius. Otherwise the call goes to the routine for the collider
        /// type. Terrain also receives this substep's motion, used to pick a slide direction. The
        /// box routine ignores tPosition, so its result is not rescaled to bone length.
        /// </summary>
        private Vector3 DoCollision(Vector3 position, Vector3 prevPosition, Vector3 tPosition, Vector3 rootPosition, float radius, PhysicalBoneCollider collider)
        {
            if (collider == null || collider.collider == null) return position;
            if (Vector3.Distance(position, collider.position) > collider.PERadius + radius) return position;

            if (collider.colliderType == PhysicalBoneCollider.ColliderTypes.Sphere)
                return DoSphereCollision(position, tPosition, radius, collider);
            else if (collider.colliderType == PhysicalBoneCollider.ColliderTypes.Capsule)
                return DoCapsuleCollision(position, tPosition, radius, collider);
            else if (collider.colliderType == PhysicalBoneCollider.ColliderTypes.Box)
                return DoBoxCollision(position, radius, collider);
            else if (collider.colliderType == PhysicalBoneCollider.ColliderTypes.Terrain)
                return DoTerrainCollision(position, tPosition, radius, position - prevPosition, collider);
            return position;
        }

        /// <summary>
        /// Works in the box's local space. Clamping the point to the half extents gives the closest
        /// point on or in the box, and the point is pushed until it is radius away from that point.
        /// The result is returned in world space.
        /// </summary>
        protected Vector3 DoBoxCollision(Vector3 pos, float radius, PhysicalBoneCollider collider)
        {
            Vector3 position = collider.transformInverse(pos);

            Vector3 col = Vector3.zero;
            float p = position.x;
            if (p > collider.halfSize.x) p = collider.halfSize.x;
            if (p < -collider.halfSize.x) p = -collider.halfSize.x;
            col.x = p;
            p = position.y;
            if (p > collider.halfSize.y) p = collider.halfSize.y;
            if (p < -collider.halfSize.y) p = -collider.halfSize.y;
            col.y = p;
            p = position.z;
            if (p > collider.halfSize.z) p = collider.halfSize.z;
            if (p < -collider.halfSize.z) p = -collider.halfSize.z;
            col.z = p;

            float distance = (col - position).sqrMagnitude;
            // Squared distance is compared with squared radius. Example: 0.2 away with radius 0.3
            // gives 0.04, which is under 0.09, so the point is pushed 0.1 outward.
            if (distance > radius * radius) return pos;

            Vector3 direction = (position - col).normalized;
            // If clamping left the point unchanged, it is inside the box. It is moved out through
            // the nearest face, and the first smallest distance wins ties. Example: halfSize.x 1
            // and x 0.8 give the Right face at 0.2, and with radius 0.1 the point ends at x 1.1.
            if (col == position)//inside
            {
                float[] dis = new float[]{
                    collider.halfSize.x - position.x,//Right
                    collider.halfSize.x + position.x,//Left
                    collider.halfSize.y - position.y,//Top
                    collider.halfSize.y + position.y,//Bottom
                    collider.halfSize.z - position.z,//Front
                    collider.halfSize.z + position.z,//Back
                };
                distance = dis[0];
                int min = 0;
                for (int i = 1; i < 6; i++)
                {
                    if (dis[i] < distance)
                    {
                        distance = dis[i];
                        min = i;
                    }
                }
                switch (min)
                {
                    case 0: col.x = collider.halfSize.x; break;
                    case 1: col.x = -collider.halfSize.x; break;
                    case 2: col.y = collider.halfSize.y; break;
                    case 3: col.y = -collider.halfSize.y; break;
                    case 4: col.z = collider.halfSize.z; break;
                    case 5: col.z = -collider.halfSize.z; break;
                }
                direction = -(position - col).normalized;
                position += direction * (distance + radius);
            }
            else
            {
                position += direction * (radius - Mathf.Sqrt(distance));
            }

            contactCollider = collider;
            contactColliderCount++;

            return collider.transform(position);
        }
        /// <summary>
        /// Samples the terrain normal at the point. A hit along the normal within 1 + radius puts
        /// the point radius above that hit; otherwise a hit below it closer than radius also lifts
        /// it. After a contact the tip is placed back at bone length from tPos.
        /// </summary>
        protected Vector3 DoTerrainCollision(Vector3 pos, Vector3 tPos, float radius, Vector3 motion, PhysicalBoneCollider collider)
        {
            TerrainCollider col = collider.terCollider;

            bool isCol = false;
            RaycastHit hit;
            Vector3 colNormal = collider.terCollider.terrainData.GetInterpolatedNormal((pos.x - collider.terCollider.transform.position.x) / collider.terCollider.terrainData.size.x, (pos.z - collider.terCollider.transform.position.z) / collider.terCollider.terrainData.size.z);
            if (col.Raycast(new Ray(pos, colNormal), out hit, 1 + radius))
            {
                pos = hit.point + colNormal * radius;
                contactCollider = collider;
                contactColliderCount++;
                isCol = true;
            }
            else
            {
                if (col.Raycast(new Ray(pos, -colNormal), out hit, 1 + radius))
                {
                    if (Vector3.Distance(hit.point, pos) < radius)
                    {
                        pos = hit.point + colNormal * radius;
                        contactCollider = collider;
                        contactColliderCount++;
                        isCol = true;
                    }
                }
            }
            // Only a tip that lies toward the surface from the pivot is corrected. Its normal
            // component is kept and the in-plane part is rescaled by Pythagoras. Example: bLength
            // 1 and normal part 0.6 give an in-plane length of 0.8. A normal part longer than
            // bLength is left alone.
            if (isCol)
            {
                Vector3 Np = pos - tPos;
                if (Vector3.Dot(-colNormal, Np) <= 0) return pos;
                Vector3 normalProjectForce = (Vector3.Dot(Np, -colNormal) / (colNormal.magnitude * colNormal.magnitude)) * -colNormal;
                if (normalProjectForce.magnitude > bLength) return pos;
                Vector3 planeForce = Np - normalProjectForce;
                if (planeForce.magnitude != 0)
                {
                    float len = Mathf.Sqrt((bLength * bLength) - (normalProjectForce.magnitude * normalProjectForce.magnitude));
                    planeForce = planeForce.normalized * len;
                    pos = tPos + normalProjectForce + planeForce;
                }
                else
                {
                    float len = Mathf.Sqrt((bLength * bLength) - (normalProjectForce.magnitude * normalProjectForce.magnitude));
                    Vector3 normalMotionProject = (Vector3.Dot(motion, -colNormal) / (colNormal.magnitude * colNormal.magnitude)) * -colNormal;
                    planeForce = motion - normalMotionProject;
                    if (planeForce.magnitude != 0)
                    {
                        planeForce = planeForce.normalized * len;
                        pos = tPos + normalProjectForce + planeForce;
                    }
                    else
                    {
                        planeForce = Vector3.zero;
                        planeForce.x = UnityEngine.Random.Range(0.1f, 1);
                        planeForce.y = UnityEngine.Random.Range(0.1f, 1);
                        planeForce.z = UnityEngine.Random.Range(0.1f, 1);
                        normalMotionProject = (Vector3.Dot(planeForce, -colNormal) / (colNormal.magnitude * colNormal.magnitude)) * -colNormal;
                        planeForce -= normalMotionProject;
                        planeForce = planeForce.normalized * len;
                        pos = tPos + normalProjectForce + planeForce;
                    }
                }
            }
            return pos;
        }

        /// <summary>
        /// Pushes the tip out of another bone's sphere to touching distance, then back to bone
        /// length around tPos. If the two points coincide, the direction is zero and the point
        /// lands on pos2 before rescaling. Contacts here are not recorded.
        /// </summary>
        protected Vector3 DoSelfSphereCollision(Vector3 pos, Vector3 tPos, float radius, Vector3 pos2, float radius2)
        {
            if (Vector3.Distance(pos, pos2) <= radius + radius2)
            {
                Vector3 direction = (pos - pos2).normalized;
                pos = pos2 + direction * (radius + radius2);
                pos = (pos - tPos).normalized * bLength + tPos;
            }
            return pos;
        }
        protected Vector3 DoSphereCollision(Vector3 pos, Vector3 tPos, float radius, PhysicalBoneCollider collider)
        {
            return DoSphereCollision(pos, tPos, collider.position, radius, collider);
        }
        /// <summary>
        /// Pushes the point out to touching distance from center, rescales it to bone length around
        /// tPos, and records the contact.
        /// </summary>
        protected Vector3 DoSphereCollision(Vector3 pos, Vector3 tPos, Vector3 center, float radius, PhysicalBoneCollider collider)
        {
            if (Vector3.Distance(pos, center) <= radius + collider.radius)
            {
                Vector3 direction = (pos - center).normalized;
                pos = center + direction * (radius + collider.radius);
                pos = (pos - tPos).normalized * bLength + tPos;
                contactCollider = collider;
                contactColliderCount++;
            }
            return pos;
        }
        
        /// <summary>
        /// Points beyond either end of the capsule axis are treated as touching a sphere at that
        /// cap centre. Between the ends, the distance to the axis line is measured along the
        /// perpendicular normal and the point is pushed out along it. A point exactly on the axis
        /// gets a zero normal and does not move, but still counts as a contact.
        /// </summary>
        protected Vector3 DoCapsuleCollision(Vector3 pos, Vector3 tPos, float radius, PhysicalBoneCollider collider)
        {
            Vector3 axis = (collider.GetCylinderAxisRotation() * Vector3.forward).normalized * collider.length;
            Vector3 e1 = pos - (collider.position - axis / 2);
            Vector3 e2 = pos - (collider.position + axis / 2);

            if (Vector3.Dot(e1, axis) < 0)
                return DoSphereCollision(pos, tPos, collider.position - axis / 2, radius, collider);
            else if (Vector3.Dot(e2, -axis) < 0)
                return DoSphereCollision(pos, tPos, collider.position + axis / 2, radius, collider);
            else
            {
                Vector3 normal = Vector3.Cross(Vector3.Cross(axis, e1), axis).normalized;
                float distance = Mathf.Abs(Vector3.Dot(normal, e1));
                if (distance <= collider.radius + radius)
                {
                    pos += normal * (collider.radius + radius - distance);
                    pos = (pos - tPos).normalized * bLength + tPos;
                    contactCollider = collider;
                    contactColliderCount++;
                }
                return pos;
            }
        }
    }
}
