// Stand-in for Spine's Skeleton, SkeletonData, Bone, BoneData, Slot, SlotData, Skin and
// Attachment: a skeleton's state (bones with a world transform, slot colours and attachments,
// skin, time) without the art. No skeleton data is shipped, so every bone, slot, skin and
// animation name is taken as present and made on first use. The Spine runtime is not available
// here.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        internal string name;
        internal ExposedList<BoneData> bones = new ExposedList<BoneData>();
        internal ExposedList<SlotData> slots = new ExposedList<SlotData>();
        internal ExposedList<Skin> skins = new ExposedList<Skin>();
        internal Skin defaultSkin;
        internal ExposedList<EventData> events = new ExposedList<EventData>();
        internal ExposedList<Animation> animations = new ExposedList<Animation>();

        /// <summary>The length an animation gets when its data is missing.</summary>
        public const float PlaceholderDuration = 1f;

        /// <summary>
        /// Starts with a "root" bone at index 0 and a "default" skin that is also the default skin,
        /// whereas Spine's SkeletonData starts with no bones, no skins and a null default skin
        /// until a loader fills it.
        /// </summary>
        public SkeletonData()
        {
            bones.Add(new BoneData(0, "root", null));
            defaultSkin = new Skin("default");
            skins.Add(defaultSkin);
        }

        public string Name { get { return name; } set { name = value; } }
        public ExposedList<BoneData> Bones { get { return bones; } }
        public ExposedList<SlotData> Slots { get { return slots; } }
        public ExposedList<Skin> Skins { get { return skins; } set { skins = value; } }
        public Skin DefaultSkin { get { return defaultSkin; } set { defaultSkin = value; } }
        public ExposedList<EventData> Events { get { return events; } set { events = value; } }
        public ExposedList<Animation> Animations { get { return animations; } set { animations = value; } }
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public string Version { get; set; } = "3.8";
        public string Hash { get; set; }
        public float Fps { get; set; } = 30f;

        public BoneData FindBone(string boneName)
        {
            if (boneName == null) throw new ArgumentNullException("boneName", "boneName cannot be null.");
            for (int i = 0; i < bones.Count; i++)
            {
                if (bones.Items[i].name == boneName) return bones.Items[i];
            }
            // An unknown name gets a new bone parented to the root and appended, so its index is
            // the old Count (a fresh data with only the root gives index 1); Spine's FindBone
            // returns null here, and its FindBoneIndex returns -1.
            BoneData bone = new BoneData(bones.Count, boneName, bones.Items[0]);
            bones.Add(bone);
            return bone;
        }

        public int FindBoneIndex(string boneName)
        {
            return FindBone(boneName).index;
        }

        public SlotData FindSlot(string slotName)
        {
            if (slotName == null) throw new ArgumentNullException("slotName", "slotName cannot be null.");
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots.Items[i].name == slotName) return slots.Items[i];
            }
            // An unknown slot is appended on the root bone with no setup attachment; Spine returns
            // null for an unknown slot name and -1 from FindSlotIndex.
            SlotData slot = new SlotData(slots.Count, slotName, bones.Items[0]);
            slots.Add(slot);
            return slot;
        }

        public int FindSlotIndex(string slotName)
        {
            return FindSlot(slotName).index;
        }

        public Skin FindSkin(string skinName)
        {
            if (skinName == null) throw new ArgumentNullException("skinName", "skinName cannot be null.");
            for (int i = 0; i < skins.Count; i++)
            {
                if (skins.Items[i].name == skinName) return skins.Items[i];
            }
            // An unknown skin name adds an empty skin to the list; Spine's FindSkin returns null.
            Skin skin = new Skin(skinName);
            skins.Add(skin);
            return skin;
        }

        public EventData FindEvent(string eventDataName)
        {
            if (eventDataName == null) throw new ArgumentNullException("eventDataName", "eventDataName cannot be null.");
            for (int i = 0; i < events.Count; i++)
            {
                if (events.Items[i].name == eventDataName) return events.Items[i];
            }
            // An unknown event name adds a new event data; Spine's FindEvent returns null.
            EventData data = new EventData(eventDataName);
            events.Add(data);
            return data;
        }

        /// <summary>The animation of that name; since the data is missing, any name gives one
        /// lasting PlaceholderDuration, kept so that the same name gives the same animation.</summary>
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException("animationName", "animationName cannot be null.");
            for (int i = 0; i < animations.Count; i++)
            {
                if (animations.Items[i].name == animationName) return animations.Items[i];
            }
            // Spine's FindAnimation returns null for a name it does not hold.
            Animation animation = new Animation(animationName, PlaceholderDuration);
            animations.Add(animation);
            return animation;
        }

        public override string ToString()
        {
            return name ?? base.ToString();
        }
    }

    public class BoneData
    {
        internal int index;
        internal string name;
        internal BoneData parent;

        public BoneData(int index, string name, BoneData parent)
        {
            if (index < 0) throw new ArgumentException("index must be >= 0", "index");
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            this.index = index;
            this.name = name;
            this.parent = parent;
        }

        public int Index { get { return index; } }
        public string Name { get { return name; } }
        public BoneData Parent { get { return parent; } }
        public float Length { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float ShearX { get; set; }
        public float ShearY { get; set; }
        public TransformMode TransformMode { get; set; } = TransformMode.Normal;

        public override string ToString()
        {
            return name;
        }
    }

    public class Bone : IUpdatable
    {
        internal BoneData data;
        internal Skeleton skeleton;
        internal Bone parent;
        internal ExposedList<Bone> children = new ExposedList<Bone>();
        internal float a = 1f, b, worldX, c, d = 1f, worldY;

        public Bone(BoneData data, Skeleton skeleton, Bone parent)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            if (skeleton == null) throw new ArgumentNullException("skeleton", "skeleton cannot be null.");
            this.data = data;
            this.skeleton = skeleton;
            this.parent = parent;
            SetToSetupPose();
        }

        public BoneData Data { get { return data; } }
        public Skeleton Skeleton { get { return skeleton; } }
        public Bone Parent { get { return parent; } }
        public ExposedList<Bone> Children { get { return children; } }
        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float ShearX { get; set; }
        public float ShearY { get; set; }
        public float A { get { return a; } set { a = value; } }
        public float B { get { return b; } set { b = value; } }
        public float C { get { return c; } set { c = value; } }
        public float D { get { return d; } set { d = value; } }
        public float WorldX { get { return worldX; } set { worldX = value; } }
        public float WorldY { get { return worldY; } set { worldY = value; } }
        public bool Active { get; set; } = true;

        public float WorldRotationX { get { return (float)(Math.Atan2(c, a) * 180.0 / Math.PI); } }
        public float WorldRotationY { get { return (float)(Math.Atan2(d, b) * 180.0 / Math.PI); } }
        public float WorldScaleX { get { return (float)Math.Sqrt(a * a + c * c); } }
        public float WorldScaleY { get { return (float)Math.Sqrt(b * b + d * d); } }

        public void SetToSetupPose()
        {
            X = data.X;
            Y = data.Y;
            Rotation = data.Rotation;
            ScaleX = data.ScaleX;
            ScaleY = data.ScaleY;
            ShearX = data.ShearX;
            ShearY = data.ShearY;
        }

        public void Update()
        {
            UpdateWorldTransform();
        }

        /// <summary>Computes the world transform from the local one and the parent's world
        /// transform (the root uses the skeleton's position and scale).</summary>
        public void UpdateWorldTransform()
        {
            double rx = (Rotation + ShearX) * Math.PI / 180.0;
            double ry = (Rotation + 90f + ShearY) * Math.PI / 180.0;
            float la = (float)Math.Cos(rx) * ScaleX, lb = (float)Math.Cos(ry) * ScaleY;
            float lc = (float)Math.Sin(rx) * ScaleX, ld = (float)Math.Sin(ry) * ScaleY;
            // The bone data's TransformMode is never read, so every child fully inherits its
            // parent's rotation, scale and shear, as Spine's Normal mode does; Spine's other modes
            // are not imitated.
            if (parent == null)
            {
                float sx = skeleton.ScaleX, sy = skeleton.ScaleY;
                a = la * sx;
                b = lb * sx;
                c = lc * sy;
                d = ld * sy;
                worldX = X * sx + skeleton.X;
                worldY = Y * sy + skeleton.Y;
                return;
            }
            float pa = parent.a, pb = parent.b, pc = parent.c, pd = parent.d;
            worldX = pa * X + pb * Y + parent.worldX;
            worldY = pc * X + pd * Y + parent.worldY;
            a = pa * la + pb * lc;
            b = pa * lb + pb * ld;
            c = pc * la + pd * lc;
            d = pc * lb + pd * ld;
        }

        public void LocalToWorld(float localX, float localY, out float worldX, out float worldY)
        {
            worldX = localX * a + localY * b + this.worldX;
            worldY = localX * c + localY * d + this.worldY;
        }

        public void WorldToLocal(float worldX, float worldY, out float localX, out float localY)
        {
            float det = a * d - b * c;
            // A singular transform is divided by 1 here, which gives finite values, whereas Spine
            // divides by the zero determinant.
            if (det == 0f) det = 1f;
            float x = worldX - this.worldX, y = worldY - this.worldY;
            localX = (x * d - y * b) / det;
            localY = (y * a - x * c) / det;
        }

        public override string ToString()
        {
            return data.name;
        }
    }

    public class SlotData
    {
        internal int index;
        internal string name;
        internal BoneData boneData;

        public SlotData(int index, string name, BoneData boneData)
        {
            if (index < 0) throw new ArgumentException("index must be >= 0.", "index");
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            if (boneData == null) throw new ArgumentNullException("boneData", "boneData cannot be null.");
            this.index = index;
            this.name = name;
            this.boneData = boneData;
        }

        public int Index { get { return index; } }
        public string Name { get { return name; } }
        public BoneData BoneData { get { return boneData; } }
        public float R { get; set; } = 1f;
        public float G { get; set; } = 1f;
        public float B { get; set; } = 1f;
        public float A { get; set; } = 1f;
        public string AttachmentName { get; set; }
        public BlendMode BlendMode { get; set; } = BlendMode.Normal;

        public override string ToString()
        {
            return name;
        }
    }

    public class Slot
    {
        internal SlotData data;
        internal Bone bone;
        internal Attachment attachment;
        float attachmentTime;

        public Slot(SlotData data, Bone bone)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            if (bone == null) throw new ArgumentNullException("bone", "bone cannot be null.");
            this.data = data;
            this.bone = bone;
            SetToSetupPose();
        }

        public SlotData Data { get { return data; } }
        public Bone Bone { get { return bone; } }
        public Skeleton Skeleton { get { return bone.skeleton; } }
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }

        public Attachment Attachment
        {
            get { return attachment; }
            set
            {
                if (attachment == value) return;
                attachment = value;
                attachmentTime = bone.skeleton.Time;
            }
        }

        public float AttachmentTime
        {
            get { return bone.skeleton.Time - attachmentTime; }
            set { attachmentTime = bone.skeleton.Time - value; }
        }

        public void SetToSetupPose()
        {
            R = data.R;
            G = data.G;
            B = data.B;
            A = data.A;
            if (data.AttachmentName == null)
            {
                Attachment = null;
            }
            else
            {
                attachment = null;
                Attachment = bone.skeleton.GetAttachment(data.index, data.AttachmentName);
            }
        }

        public override string ToString()
        {
            return data.name;
        }
    }

    /// <summary>The base of every attachment (region, mesh, bounding box, point...).</summary>
    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null");
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A named set of attachments keyed by slot index and attachment name.</summary>
    public class Skin
    {
        internal string name;
        readonly Dictionary<KeyValuePair<int, string>, Attachment> attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();

        public Skin(string name)
        {
            if (name == null) throw new ArgumentNullException("name", "name cannot be null.");
            this.name = name;
        }

        public string Name { get { return name; } }

        public void SetAttachment(int slotIndex, string name, Attachment attachment)
        {
            if (attachment == null) throw new ArgumentNullException("attachment", "attachment cannot be null.");
            attachments[new KeyValuePair<int, string>(slotIndex, name)] = attachment;
        }

        public void AddSkin(Skin skin)
        {
            foreach (var pair in skin.attachments) attachments[pair.Key] = pair.Value;
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            Attachment attachment;
            attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out attachment);
            return attachment;
        }

        public void RemoveAttachment(int slotIndex, string name)
        {
            attachments.Remove(new KeyValuePair<int, string>(slotIndex, name));
        }

        public void Clear()
        {
            attachments.Clear();
        }

        /// <summary>Attaches this skin's attachments where the old skin's were attached.</summary>
        internal void AttachAll(Skeleton skeleton, Skin oldSkin)
        {
            foreach (var pair in oldSkin.attachments)
            {
                int slotIndex = pair.Key.Key;
                if (slotIndex >= skeleton.slots.Count) continue;
                Slot slot = skeleton.slots.Items[slotIndex];
                if (slot.attachment == pair.Value)
                {
                    Attachment attachment = GetAttachment(slotIndex, pair.Key.Value);
                    if (attachment != null) slot.Attachment = attachment;
                }
            }
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Skeleton
    {
        internal SkeletonData data;
        internal ExposedList<Bone> bones = new ExposedList<Bone>();
        internal ExposedList<Slot> slots = new ExposedList<Slot>();
        internal ExposedList<Slot> drawOrder = new ExposedList<Slot>();
        internal Skin skin;
        internal float r = 1f, g = 1f, b = 1f, a = 1f;
        internal float time;
        internal float scaleX = 1f, scaleY = 1f;
        internal float x, y;

        public Skeleton(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException("data", "data cannot be null.");
            this.data = data;
            // Bones are added in data order, so each parent bone must already sit at a lower
            // index; AddBone looks the parent up by its index.
            for (int i = 0; i < data.bones.Count; i++) AddBone(data.bones.Items[i]);
            for (int i = 0; i < data.slots.Count; i++) AddSlot(data.slots.Items[i]);
            UpdateWorldTransform();
        }

        public SkeletonData Data { get { return data; } }
        public ExposedList<Bone> Bones { get { return bones; } }
        public ExposedList<Slot> Slots { get { return slots; } }
        public ExposedList<Slot> DrawOrder { get { return drawOrder; } }
        public Skin Skin { get { return skin; } set { SetSkin(value); } }
        public float R { get { return r; } set { r = value; } }
        public float G { get { return g; } set { g = value; } }
        public float B { get { return b; } set { b = value; } }
        public float A { get { return a; } set { a = value; } }
        public float Time { get { return time; } set { time = value; } }
        public float X { get { return x; } set { x = value; } }
        public float Y { get { return y; } set { y = value; } }
        public float ScaleX { get { return scaleX; } set { scaleX = value; } }
        public float ScaleY { get { return scaleY; } set { scaleY = value; } }
        public bool FlipX { get { return scaleX < 0f; } set { scaleX = value ? -Math.Abs(scaleX) : Math.Abs(scaleX); } }
        public bool FlipY { get { return scaleY < 0f; } set { scaleY = value ? -Math.Abs(scaleY) : Math.Abs(scaleY); } }
        public Bone RootBone { get { return bones.Count == 0 ? null : bones.Items[0]; } }

        Bone AddBone(BoneData boneData)
        {
            Bone parent = boneData.parent == null ? null : bones.Items[boneData.parent.index];
            Bone bone = new Bone(boneData, this, parent);
            if (parent != null) parent.children.Add(bone);
            bones.Add(bone);
            return bone;
        }

        Slot AddSlot(SlotData slotData)
        {
            Slot slot = new Slot(slotData, bones.Items[slotData.boneData.index]);
            slots.Add(slot);
            drawOrder.Add(slot);
            return slot;
        }

        /// <summary>Brings in the bones and slots that the data gained after this skeleton was
        /// made (names asked for later).</summary>
        void SyncWithData()
        {
            while (bones.Count < data.bones.Count) AddBone(data.bones.Items[bones.Count]).UpdateWorldTransform();
            while (slots.Count < data.slots.Count) AddSlot(data.slots.Items[slots.Count]);
        }

        public void Update(float delta)
        {
            time += delta;
        }

        public void UpdateCache()
        {
            // Only pulls in bones and slots the data gained since; Spine's UpdateCache rebuilds
            // the update order of bones and constraints.
            SyncWithData();
        }

        public void UpdateWorldTransform()
        {
            // Runs in bone index order, which puts parents first because every bone made on demand
            // hangs off the root at index 0.
            for (int i = 0; i < bones.Count; i++) bones.Items[i].UpdateWorldTransform();
        }

        public void SetToSetupPose()
        {
            SetBonesToSetupPose();
            SetSlotsToSetupPose();
        }

        public void SetBonesToSetupPose()
        {
            for (int i = 0; i < bones.Count; i++) bones.Items[i].SetToSetupPose();
        }

        public void SetSlotsToSetupPose()
        {
            drawOrder.Clear();
            for (int i = 0; i < slots.Count; i++) drawOrder.Add(slots.Items[i]);
            for (int i = 0; i < slots.Count; i++) slots.Items[i].SetToSetupPose();
        }

        /// <summary>The bone of that name (made on first use, since the data is missing).</summary>
        public Bone FindBone(string boneName)
        {
            if (boneName == null) throw new ArgumentNullException("boneName", "boneName cannot be null.");
            BoneData boneData = data.FindBone(boneName);
            // The data may have just gained the bone, so the skeleton must sync before indexing;
            // Spine's Skeleton.FindBone returns null for an unknown name.
            SyncWithData();
            return bones.Items[boneData.index];
        }

        public int FindBoneIndex(string boneName)
        {
            return FindBone(boneName).data.index;
        }

        /// <summary>The slot of that name (made on first use, since the data is missing).</summary>
        public Slot FindSlot(string slotName)
        {
            if (slotName == null) throw new ArgumentNullException("slotName", "slotName cannot be null.");
            SlotData slotData = data.FindSlot(slotName);
            // Synced for the same reason as FindBone; Spine's Skeleton.FindSlot returns null for
            // an unknown slot.
            SyncWithData();
            return slots.Items[slotData.index];
        }

        public int FindSlotIndex(string slotName)
        {
            return FindSlot(slotName).data.index;
        }

        public void SetSkin(string skinName)
        {
            // An unknown skin name creates an empty skin and switches to it, where Spine throws an
            // ArgumentException.
            SetSkin(data.FindSkin(skinName));
        }

        public void SetSkin(Skin newSkin)
        {
            if (newSkin == skin) return;
            if (newSkin != null)
            {
                if (skin != null)
                {
                    newSkin.AttachAll(this, skin);
                }
                else
                {
                    for (int i = 0; i < slots.Count; i++)
                    {
                        Slot slot = slots.Items[i];
                        string name = slot.data.AttachmentName;
                        if (name != null)
                        {
                            Attachment attachment = newSkin.GetAttachment(i, name);
                            if (attachment != null) slot.Attachment = attachment;
                        }
                    }
                }
            }
            skin = newSkin;
        }

        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            // Looking up the slot through the data creates an unknown slot in the data without
            // adding it to this skeleton's slots.
            return GetAttachment(data.FindSlot(slotName).index, attachmentName);
        }

        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            if (attachmentName == null) throw new ArgumentNullException("attachmentName", "attachmentName cannot be null.");
            if (skin != null)
            {
                Attachment attachment = skin.GetAttachment(slotIndex, attachmentName);
                if (attachment != null) return attachment;
            }
            return data.defaultSkin != null ? data.defaultSkin.GetAttachment(slotIndex, attachmentName) : null;
        }

        /// <summary>Sets the slot's attachment; a null name clears it. Attachments come from
        /// skins, which are empty without the data, so a name that no skin holds leaves the slot
        /// empty rather than failing.</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            slot.Attachment = attachmentName == null ? null : GetAttachment(slot.data.index, attachmentName);
        }

        public void GetBounds(out float x, out float y, out float width, out float height)
        {
            // Gives a zero-sized box at the skeleton's position, where Spine measures the attached
            // vertices.
            x = this.x;
            y = this.y;
            width = 0f;
            height = 0f;
        }

        public override string ToString()
        {
            return data.name ?? base.ToString();
        }
    }

    public enum Format
    {
        Alpha,
        Intensity,
        LuminanceAlpha,
        RGB565,
        RGBA4444,
        RGB888,
        RGBA8888,
    }

    public enum TextureFilter
    {
        Nearest,
        Linear,
        MipMap,
        MipMapNearestNearest,
        MipMapLinearNearest,
        MipMapNearestLinear,
        MipMapLinearLinear,
    }

    /// <summary>One texture page of an atlas.</summary>
    public class AtlasPage
    {
        public string name;
        public Format format;
        public TextureFilter minFilter;
        public TextureFilter magFilter;
        public TextureWrap uWrap;
        public TextureWrap vWrap;
        public object rendererObject;
        public int width, height;

        public AtlasPage Clone()
        {
            return MemberwiseClone() as AtlasPage;
        }
    }
}
