/*
 * Fills the shared ShaderDescriptions registry with one description object for each shader graph
 * type listed here. Setup is the only entry point. It makes a straight run of AddShaderDescription
 * calls on ShaderDescriptions.Instance, and each call pairs a type's static ShaderGraph_Name with
 * a newly built instance of that same type. The class holds no state of its own, so everything it
 * produces lands in the singleton registry. Code that looks up one of these descriptions can find
 * it only after Setup has run the matching line, so Setup has to run before any such lookup.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Holo.ShaderDescriptions;
using Velletra.Comm.Prop.GeneratedExtensions.ShaderGraph;
using Velletra.Generated;
using Velletra.ClientHolo.HoloStarters.Input;
using Velletra.Holo.HoloComponents.Comps;
using Velletra.LiveRoomSystem;

/// <summary>
/// The class is static and has no fields, so nothing here records whether Setup has already run.
/// All of its effects live in ShaderDescriptions.Instance, which is the only state this code
/// touches.
/// </summary>
public static class PriravikSetup
{
    /// <summary>
    /// Setup takes no arguments and returns nothing; its whole result is the set of entries it
    /// hands to the registry. It has no branches, loops or error handling. If any
    /// AddShaderDescription call throws, the later lines are not reached and their descriptions are
    /// not added. A second call repeats every line with new instances, and AddShaderDescription
    /// alone decides what happens to a key the registry already holds.
    /// </summary>
    public static void Setup()
    {
        // Every registration line has this shape. The key is read from the static ShaderGraph_Name
        // of a description type, and the value is a new instance of that same type. Here, for
        // example, the key is alpha_mask_colorShaderDescription.ShaderGraph_Name and the value is
        // new alpha_mask_colorShaderDescription(). When adding a line, both halves must name the
        // same type. If one type's name is paired with another type's instance, that other
        // description is filed under the wrong graph name.
        ShaderDescriptions.Instance.AddShaderDescription(alpha_mask_colorShaderDescription.ShaderGraph_Name,new alpha_mask_colorShaderDescription());
        // ArnoldStandardSurface and the Transparent variant on the next line are two separate
        // types. Each supplies its own ShaderGraph_Name key and its own instance, so removing one
        // of these lines drops only that graph's description.
        ShaderDescriptions.Instance.AddShaderDescription(ArnoldStandardSurfaceShaderDescription.ShaderGraph_Name,new ArnoldStandardSurfaceShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(ArnoldStandardSurfaceTransparentShaderDescription.ShaderGraph_Name,new ArnoldStandardSurfaceTransparentShaderDescription());
        // BottleGlassShaderDescription is added here and BottleGlassCokeShaderDescription much
        // further down. The shared prefix does not group them: each line files its type under that
        // type's own key.
        ShaderDescriptions.Instance.AddShaderDescription(BottleGlassShaderDescription.ShaderGraph_Name,new BottleGlassShaderDescription());
        // The LANRIRIX run starts here and ends with the Wobble entry. Setup never reads the
        // registry between calls, so nothing in this method depends on the run staying together or
        // in this order. Any dependence on insertion order would have to come from
        // AddShaderDescription or whatever reads the registry.
        ShaderDescriptions.Instance.AddShaderDescription(LANRIRIXCokeShaderDescription.ShaderGraph_Name,new LANRIRIXCokeShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LANRIRIXDustEdgeShaderDescription.ShaderGraph_Name,new LANRIRIXDustEdgeShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LANRIRIXElectricShaderDescription.ShaderGraph_Name,new LANRIRIXElectricShaderDescription());
        // The LANRIRIX entries are separate description types. Each is filed under its own
        // ShaderGraph_Name, so adding or removing one leaves the others untouched.
        ShaderDescriptions.Instance.AddShaderDescription(LANRIRIXGlassSphereShaderDescription.ShaderGraph_Name,new LANRIRIXGlassSphereShaderDescription());
        // LANRIRIXGlowSemi and LANRIRIXGlow are distinct types with distinct keys. Keep both lines if both
        // graphs can appear in the scene.
        ShaderDescriptions.Instance.AddShaderDescription(LANRIRIXGlowSemiShaderDescription.ShaderGraph_Name,new LANRIRIXGlowSemiShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LANRIRIXGlowShaderDescription.ShaderGraph_Name,new LANRIRIXGlowShaderDescription());
        // SmokeLamp, TransparentBalloons and Wobble close the LANRIRIX run. Each one's key is read
        // from its own type, so editing one of these three lines changes only that registration.
        ShaderDescriptions.Instance.AddShaderDescription(LANRIRIXSmokeLampShaderDescription.ShaderGraph_Name,new LANRIRIXSmokeLampShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LANRIRIXTransparentBalloonsShaderDescription.ShaderGraph_Name,new LANRIRIXTransparentBalloonsShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LANRIRIXWobbleShaderDescription.ShaderGraph_Name,new LANRIRIXWobbleShaderDescription());
        // From CaseMatShader onward the list follows its own order with no prefix grouping. Each
        // entry keeps the same pairing of a key and an instance, one graph per line.
        ShaderDescriptions.Instance.AddShaderDescription(CaseMatShaderShaderDescription.ShaderGraph_Name,new CaseMatShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(CelShading_TrueShaderDescription.ShaderGraph_Name,new CelShading_TrueShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(CheshireCatFresnelShaderDescription.ShaderGraph_Name,new CheshireCatFresnelShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(DecalOffsetShaderDescription.ShaderGraph_Name,new DecalOffsetShaderDescription());
        // Dissolve_sha, and the Emissive_blink_trans_sha and fresnel_char_sha entries below, keep
        // their lower-case parts exactly as written in the type names. Each key is whatever that
        // type's ShaderGraph_Name holds, not the type name spelled on this line.
        ShaderDescriptions.Instance.AddShaderDescription(Dissolve_shaShaderDescription.ShaderGraph_Name,new Dissolve_shaShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(GALREVIK_Matcap_ShaderGraphShaderDescription.ShaderGraph_Name,new GALREVIK_Matcap_ShaderGraphShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Emissive_blink_trans_shaShaderDescription.ShaderGraph_Name,new Emissive_blink_trans_shaShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(EmissiveStripsShaderDescription.ShaderGraph_Name,new EmissiveStripsShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(EyeballShaderDescription.ShaderGraph_Name,new EyeballShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(FireHairShaderDescription.ShaderGraph_Name,new FireHairShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(FireShaderDescription.ShaderGraph_Name,new FireShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(FluxCapacitorShaderDescription.ShaderGraph_Name,new FluxCapacitorShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(ForcefieldShaderDescription.ShaderGraph_Name,new ForcefieldShaderDescription());
        // fresnel_char_sha, FresnelMultiply and FresnelOverlay are three distinct types, so they
        // make three distinct registrations. Their similar names give them no shared entry in the
        // registry.
        ShaderDescriptions.Instance.AddShaderDescription(fresnel_char_shaShaderDescription.ShaderGraph_Name,new fresnel_char_shaShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(FresnelMultiplyShaderDescription.ShaderGraph_Name,new FresnelMultiplyShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(FresnelOverlayShaderDescription.ShaderGraph_Name,new FresnelOverlayShaderDescription());
        // FX_Glow starts a run of FX_ entries. FX_Lightning_Glow, FX_Lightning_Long,
        // FX_Lightning_Mesh and FX_Lightning are separate types with one line each, and no single
        // line stands in for the others.
        ShaderDescriptions.Instance.AddShaderDescription(FX_GlowShaderDescription.ShaderGraph_Name,new FX_GlowShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(FX_Lightning_GlowShaderDescription.ShaderGraph_Name,new FX_Lightning_GlowShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(FX_Lightning_LongShaderDescription.ShaderGraph_Name,new FX_Lightning_LongShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(FX_Lightning_MeshShaderDescription.ShaderGraph_Name,new FX_Lightning_MeshShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(FX_LightningShaderDescription.ShaderGraph_Name,new FX_LightningShaderDescription());
        // FX_Sparks_Mesh is added here, independently of Spark_Small further down. Removing one
        // leaves the other's registration unchanged.
        ShaderDescriptions.Instance.AddShaderDescription(FX_Sparks_MeshShaderDescription.ShaderGraph_Name,new FX_Sparks_MeshShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(GemShaderDescription.ShaderGraph_Name,new GemShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(GlassShaderShaderDescription.ShaderGraph_Name,new GlassShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(GlitterShaderDescription.ShaderGraph_Name,new GlitterShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(GlowStripShaderDescription.ShaderGraph_Name,new GlowStripShaderDescription());
        // This HairShader2 variant ending in VRTC_URP and the DitherCutout variant added much
        // later are different types. Each has its own line, and neither registration covers the
        // other graph name.
        ShaderDescriptions.Instance.AddShaderDescription(HairShader2_AS_RRF_VRTC_URPShaderDescription.ShaderGraph_Name,new HairShader2_AS_RRF_VRTC_URPShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(HairShaderDescription.ShaderGraph_Name,new HairShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(IceRefractionShaderDescription.ShaderGraph_Name,new IceRefractionShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(IronMan_ShaderGraphShaderDescription.ShaderGraph_Name,new IronMan_ShaderGraphShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LanternGlowShaderDescription.ShaderGraph_Name,new LanternGlowShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LensGraphShaderDescription.ShaderGraph_Name,new LensGraphShaderDescription());
        // Lenticular3WayImage and LenticularImage register two separate descriptions, so both
        // lines are needed for both keys to be present.
        ShaderDescriptions.Instance.AddShaderDescription(Lenticular3WayImageShaderDescription.ShaderGraph_Name,new Lenticular3WayImageShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LenticularImageShaderDescription.ShaderGraph_Name,new LenticularImageShaderDescription());
        // The opaque LiquidWobble variant is added just before the plain one. Each is filed under
        // its own type's ShaderGraph_Name, so the order of these two lines only matters if those
        // two keys are equal.
        ShaderDescriptions.Instance.AddShaderDescription(LiquidWobble_OpaqueShaderDescription.ShaderGraph_Name,new LiquidWobble_OpaqueShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LiquidWobbleShaderDescription.ShaderGraph_Name,new LiquidWobbleShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LitToonshaderShaderDescription.ShaderGraph_Name,new LitToonshaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LitWithAOShaderDescription.ShaderGraph_Name,new LitWithAOShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(MissMinute_HolographicShaderDescription.ShaderGraph_Name,new MissMinute_HolographicShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(MobileParticlesAdditiveShaderDescription.ShaderGraph_Name,new MobileParticlesAdditiveShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(New_Star_ShaderShaderDescription.ShaderGraph_Name,new New_Star_ShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(OutlineShaderShaderDescription.ShaderGraph_Name,new OutlineShaderShaderDescription());
        // ParticlesAdditiveAlpha8 and MobileParticlesAdditive above are separate registrations.
        // Each line builds its own description object.
        ShaderDescriptions.Instance.AddShaderDescription(ParticlesAdditiveAlpha8ShaderDescription.ShaderGraph_Name,new ParticlesAdditiveAlpha8ShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(PBR_Multicolor_RepaintShaderDescription.ShaderGraph_Name,new PBR_Multicolor_RepaintShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Plants_ShaderGraphShaderDescription.ShaderGraph_Name,new Plants_ShaderGraphShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(PodiumShaderDescription.ShaderGraph_Name,new PodiumShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(rainbowShaderDescription.ShaderGraph_Name,new rainbowShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(RefractiveAmberShaderDescription.ShaderGraph_Name,new RefractiveAmberShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(RefractiveStoneShaderDescription.ShaderGraph_Name,new RefractiveStoneShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(RGBScreenShaderDescription.ShaderGraph_Name,new RGBScreenShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(S_HulkCracksShaderDescription.ShaderGraph_Name,new S_HulkCracksShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(S_VFX_CutoutShaderDescription.ShaderGraph_Name,new S_VFX_CutoutShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SaberGlowShaderDescription.ShaderGraph_Name,new SaberGlowShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SaberLightShaderDescription.ShaderGraph_Name,new SaberLightShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SkinSSSShaderDescription.ShaderGraph_Name,new SkinSSSShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Spark_SmallShaderDescription.ShaderGraph_Name,new Spark_SmallShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SpiderMan_ShaderShaderDescription.ShaderGraph_Name,new SpiderMan_ShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SplashShaderShaderDescription.ShaderGraph_Name,new SplashShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SSSSkinSpecularsetupOpaqueShaderDescription.ShaderGraph_Name,new SSSSkinSpecularsetupOpaqueShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StandardDoubleSideShaderDescription.ShaderGraph_Name,new StandardDoubleSideShaderDescription());
        // The StandardNFT run goes from here to StandardNFTShaderDescription: emissive_blink,
        // emissive_trans, EmissiveMask, emissive, transparent, Alpha, DS and then the base type.
        // Each variant is its own class with its own key, so the base entry at the end of the run
        // does not stand in for the variants above it.
        ShaderDescriptions.Instance.AddShaderDescription(StandardNFT_emissive_blinkShaderDescription.ShaderGraph_Name,new StandardNFT_emissive_blinkShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StandardNFT_emissive_transShaderDescription.ShaderGraph_Name,new StandardNFT_emissive_transShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StandardNFT_EmissiveMaskShaderDescription.ShaderGraph_Name,new StandardNFT_EmissiveMaskShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StandardNFT_emissiveShaderDescription.ShaderGraph_Name,new StandardNFT_emissiveShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StandardNFT_transparentShaderDescription.ShaderGraph_Name,new StandardNFT_transparentShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StandardNFTAlphaShaderDescription.ShaderGraph_Name,new StandardNFTAlphaShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StandardNFTDSShaderDescription.ShaderGraph_Name,new StandardNFTDSShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StandardNFTShaderDescription.ShaderGraph_Name,new StandardNFTShaderDescription());
        // StencilBlack and StencilBlackShadow on the next line are two independent registrations
        // with separate keys and instances.
        ShaderDescriptions.Instance.AddShaderDescription(StencilBlackShaderDescription.ShaderGraph_Name,new StencilBlackShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StencilBlackShadowShaderDescription.ShaderGraph_Name,new StencilBlackShadowShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Swamp_ShaderShaderDescription.ShaderGraph_Name,new Swamp_ShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(TMP_CoreStoneShaderDescription.ShaderGraph_Name,new TMP_CoreStoneShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(ToonshadeSpiderHamShaderDescription.ShaderGraph_Name,new ToonshadeSpiderHamShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(TrailAnimationUnlitShaderDescription.ShaderGraph_Name,new TrailAnimationUnlitShaderDescription());
        // UnlitNFT sits apart from the StandardNFT run but is registered in the same way, under
        // its own key.
        ShaderDescriptions.Instance.AddShaderDescription(UnlitNFTShaderDescription.ShaderGraph_Name,new UnlitNFTShaderDescription());
        // The URP_ entries from BlendTextures through Water, and URPShadowReceiver after them, are
        // ordinary registrations. The prefix is only part of each type name, and Setup treats
        // these lines exactly like the rest.
        ShaderDescriptions.Instance.AddShaderDescription(URP_BlendTexturesShaderDescription.ShaderGraph_Name,new URP_BlendTexturesShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(URP_BubleShaderDescription.ShaderGraph_Name,new URP_BubleShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(URP_Gradient_colorShaderDescription.ShaderGraph_Name,new URP_Gradient_colorShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(URP_Holorgram1ShaderDescription.ShaderGraph_Name,new URP_Holorgram1ShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(URP_Water02ShaderDescription.ShaderGraph_Name,new URP_Water02ShaderDescription());
        // URP_Water02 is added on the line above and URP_Water here. Each keeps its own key and
        // its own new instance.
        ShaderDescriptions.Instance.AddShaderDescription(URP_WaterShaderDescription.ShaderGraph_Name,new URP_WaterShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(URPShadowReceiverShaderDescription.ShaderGraph_Name,new URPShadowReceiverShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(violet_forcefieldShaderDescription.ShaderGraph_Name,new violet_forcefieldShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(VolumetricsShaderDescription.ShaderGraph_Name,new VolumetricsShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(WaterDistortionShaderDescription.ShaderGraph_Name,new WaterDistortionShaderDescription());
        // The eight lines from WaterGraphPuddle to WaterSplooge each register a separate
        // water-named type, and WaterDistortion just above is separate again. Shared wording in
        // the names gives them no shared entry.
        ShaderDescriptions.Instance.AddShaderDescription(WaterGraphPuddleShaderDescription.ShaderGraph_Name,new WaterGraphPuddleShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(WaterGraphShaderDescription.ShaderGraph_Name,new WaterGraphShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(WaterRippleShaderDescription.ShaderGraph_Name,new WaterRippleShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(WaterShaderShaderDescription.ShaderGraph_Name,new WaterShaderShaderDescription());
        // WaterSphereOpaque comes just before WaterSphere, as with the LiquidWobble pair. Each has
        // its own key, so the order only matters if those keys are equal.
        ShaderDescriptions.Instance.AddShaderDescription(WaterSphereOpaqueShaderDescription.ShaderGraph_Name,new WaterSphereOpaqueShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(WaterSphereShaderDescription.ShaderGraph_Name,new WaterSphereShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(WaterSplashShaderDescription.ShaderGraph_Name,new WaterSplashShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(WaterSploogeShaderDescription.ShaderGraph_Name,new WaterSploogeShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(WaveShaderShaderDescription.ShaderGraph_Name,new WaveShaderShaderDescription());
        // From A_N_E_ORM onward the entries do not follow the order of the block above. Setup does
        // not depend on that order, so new lines can go anywhere in the method.
        ShaderDescriptions.Instance.AddShaderDescription(A_N_E_ORMShaderDescription.ShaderGraph_Name,new A_N_E_ORMShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(URP_Frasnel2ShaderDescription.ShaderGraph_Name,new URP_Frasnel2ShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(StylizedLitShaderDescription.ShaderGraph_Name,new StylizedLitShaderDescription());
        // This is the DitherCutout HairShader2 variant that pairs with the VRTC_URP one near the
        // top. Both lines stay if both graph names are in use.
        ShaderDescriptions.Instance.AddShaderDescription(HairShader2_AS_RRF_STANDARD_URP_DitherCutoutShaderDescription.ShaderGraph_Name,new HairShader2_AS_RRF_STANDARD_URP_DitherCutoutShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(M_Hammer_Diamond_ShaderGraphShaderDescription.ShaderGraph_Name,new M_Hammer_Diamond_ShaderGraphShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LightningParticlesShaderDescription.ShaderGraph_Name,new LightningParticlesShaderDescription());
        // ParticlesUnlit, ParticlesSimpleLit and ParticlesLit are three distinct types, added in
        // that order. Each builds its own instance at this point in the method.
        ShaderDescriptions.Instance.AddShaderDescription(ParticlesUnlitShaderDescription.ShaderGraph_Name,new ParticlesUnlitShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(ParticlesSimpleLitShaderDescription.ShaderGraph_Name,new ParticlesSimpleLitShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(ParticlesLitShaderDescription.ShaderGraph_Name,new ParticlesLitShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(UP_ParadiseFallsVertexColorBlendShaderDescription.ShaderGraph_Name,new UP_ParadiseFallsVertexColorBlendShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_Uber_AlphaBlendShaderDescription.ShaderGraph_Name,new SG_Uber_AlphaBlendShaderDescription());
        // EyeShader_Model4URP is a different type from EyeballShaderDescription near the top, and
        // each is registered under its own key.
        ShaderDescriptions.Instance.AddShaderDescription(EyeShader_Model4URPShaderDescription.ShaderGraph_Name,new EyeShader_Model4URPShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(ExplosionShaderDescription.ShaderGraph_Name,new ExplosionShaderDescription());
        // The four Graph_ entries, Cave_Camp_Fire, Cave_Ground, Ground_Rock and Rocks, are
        // separate types with one registration each.
        ShaderDescriptions.Instance.AddShaderDescription(Graph_Cave_Camp_FireShaderDescription.ShaderGraph_Name,new Graph_Cave_Camp_FireShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Graph_Cave_GroundShaderDescription.ShaderGraph_Name,new Graph_Cave_GroundShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Graph_Ground_RockShaderDescription.ShaderGraph_Name,new Graph_Ground_RockShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Graph_RocksShaderDescription.ShaderGraph_Name,new Graph_RocksShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Add_CenterGlowShaderDescription.ShaderGraph_Name,new Add_CenterGlowShaderDescription());
        // Lightning, Electricity and Electric_Arc_FX are registered separately from
        // LightningParticles a few lines up and from the FX_Lightning entries near the top.
        ShaderDescriptions.Instance.AddShaderDescription(LightningShaderDescription.ShaderGraph_Name,new LightningShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(ElectricityShaderDescription.ShaderGraph_Name,new ElectricityShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Electric_Arc_FXShaderDescription.ShaderGraph_Name,new Electric_Arc_FXShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(M_SD_Diamond_ShaderGraphShaderDescription.ShaderGraph_Name,new M_SD_Diamond_ShaderGraphShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(ToonLitShadergraphShaderDescription.ShaderGraph_Name,new ToonLitShadergraphShaderDescription());
        // Buildings_Mix_Shader, Barrels_Mix_Shader, Mix_Shader_AO_UV_2 and Mix_Shader_Sand are
        // four independent registrations, not one shared entry.
        ShaderDescriptions.Instance.AddShaderDescription(Buildings_Mix_ShaderShaderDescription.ShaderGraph_Name,new Buildings_Mix_ShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Barrels_Mix_ShaderShaderDescription.ShaderGraph_Name,new Barrels_Mix_ShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Mix_Shader_AO_UV_2ShaderDescription.ShaderGraph_Name,new Mix_Shader_AO_UV_2ShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Mix_Shader_SandShaderDescription.ShaderGraph_Name,new Mix_Shader_SandShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(InvisibleShaderShaderDescription.ShaderGraph_Name,new InvisibleShaderShaderDescription());
        // VertexDisplacementShader_regularFresnel, VertexDisplacementShader on the next line, and
        // the invertedFresnel variant much later are three separate types. Each needs its own
        // line.
        ShaderDescriptions.Instance.AddShaderDescription(VertexDisplacementShader_regularFresnelShaderDescription.ShaderGraph_Name,new VertexDisplacementShader_regularFresnelShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(VertexDisplacementShaderShaderDescription.ShaderGraph_Name,new VertexDisplacementShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(VertexAnimationShaderDescription.ShaderGraph_Name,new VertexAnimationShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_CharacterShaderDescription.ShaderGraph_Name,new SG_CharacterShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_FresnelShaderDescription.ShaderGraph_Name,new SG_FresnelShaderDescription());
        // This PositionOffset type and the two PoisitionOffet types further down are three
        // different classes, because their names differ letter by letter. When editing, each name
        // must be kept exactly as it stands, or the line refers to a different type.
        ShaderDescriptions.Instance.AddShaderDescription(SG_Main_Mask_Noise_Fresnel_Dissolve_PositionOffsetShaderDescription.ShaderGraph_Name,new SG_Main_Mask_Noise_Fresnel_Dissolve_PositionOffsetShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(LiquidScalableShaderDescription.ShaderGraph_Name,new LiquidScalableShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(WelneRiaCarShaderShaderDescription.ShaderGraph_Name,new WelneRiaCarShaderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(BottleGlassCokeShaderDescription.ShaderGraph_Name,new BottleGlassCokeShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(GraphLocalCubemapShaderDescription.ShaderGraph_Name,new GraphLocalCubemapShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(ThreeTextureEmissiveBlendShaderDescription.ShaderGraph_Name,new ThreeTextureEmissiveBlendShaderDescription());
        // ASE_AlphaBlend_HDR is followed by the SG_ entries. The SG_ prefix does not make them one
        // entry: every SG_ type from Add to Trail gets its own key and instance.
        ShaderDescriptions.Instance.AddShaderDescription(ASE_AlphaBlend_HDRShaderDescription.ShaderGraph_Name,new ASE_AlphaBlend_HDRShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_AddShaderDescription.ShaderGraph_Name,new SG_AddShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_AlphaBlend_Refine_ColorLerpShaderDescription.ShaderGraph_Name,new SG_AlphaBlend_Refine_ColorLerpShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_AlphaBlend_RefineShaderDescription.ShaderGraph_Name,new SG_AlphaBlend_RefineShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_BaseAlphaShaderDescription.ShaderGraph_Name,new SG_BaseAlphaShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_BlendShaderDescription.ShaderGraph_Name,new SG_BlendShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_Fresnel_GlowBallShaderDescription.ShaderGraph_Name,new SG_Fresnel_GlowBallShaderDescription());
        // The _add variant and the plain variant on the next line are separate types, so both are
        // registered and neither replaces the other unless their keys are equal.
        ShaderDescriptions.Instance.AddShaderDescription(SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffet_addShaderDescription.ShaderGraph_Name,new SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffet_addShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffetShaderDescription.ShaderGraph_Name,new SG_Main_Mask_Noise_Fresnel_Dissolve_PoisitionOffetShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_OffsetMaskShaderDescription.ShaderGraph_Name,new SG_OffsetMaskShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_SampleAlphaShaderDescription.ShaderGraph_Name,new SG_SampleAlphaShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(SG_TrailShaderDescription.ShaderGraph_Name,new SG_TrailShaderDescription());
        // The Shader_ entries for Character_Hair, Character_TwoSide, Base_SSS, Plants, Character
        // and Trans are separate types. Shader_Character here is distinct from SG_Character
        // further up.
        ShaderDescriptions.Instance.AddShaderDescription(Shader_Character_HairShaderDescription.ShaderGraph_Name,new Shader_Character_HairShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Shader_Character_TwoSideShaderDescription.ShaderGraph_Name,new Shader_Character_TwoSideShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Shader_Base_SSSShaderDescription.ShaderGraph_Name,new Shader_Base_SSSShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Shader_PlantsShaderDescription.ShaderGraph_Name,new Shader_PlantsShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Shader_CharacterShaderDescription.ShaderGraph_Name,new Shader_CharacterShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Shader_TransShaderDescription.ShaderGraph_Name,new Shader_TransShaderDescription());
        // The PBR_ entries from DepthFade_Transparent to BaseTileable_VertexColourOcclusion are
        // independent registrations, one graph per line.
        ShaderDescriptions.Instance.AddShaderDescription(PBR_DepthFade_TransparentShaderDescription.ShaderGraph_Name,new PBR_DepthFade_TransparentShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(PBR_SplatMap_4SetShaderDescription.ShaderGraph_Name,new PBR_SplatMap_4SetShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(PBR_BaseTileable_OcclusionDetailShaderDescription.ShaderGraph_Name,new PBR_BaseTileable_OcclusionDetailShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(PBR_BaseTileable_VertexColourOcclusionShaderDescription.ShaderGraph_Name,new PBR_BaseTileable_VertexColourOcclusionShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(URP_NullRenderShaderDescription.ShaderGraph_Name,new URP_NullRenderShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(Shader_GlassHelmetShaderDescription.ShaderGraph_Name,new Shader_GlassHelmetShaderDescription());
        // PBR_SplatMap_4Set_NormalOverlay and the NoMSAO variant on the next line are two more
        // types, separate from PBR_SplatMap_4Set above. All three must be listed if all three
        // graphs are used.
        ShaderDescriptions.Instance.AddShaderDescription(PBR_SplatMap_4Set_NormalOverlayShaderDescription.ShaderGraph_Name,new PBR_SplatMap_4Set_NormalOverlayShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(PBR_SplatMap_4Set_NormalOverlay_NoMSAOShaderDescription.ShaderGraph_Name,new PBR_SplatMap_4Set_NormalOverlay_NoMSAOShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(VertexDisplacementShader_invertedFresnelShaderDescription.ShaderGraph_Name,new VertexDisplacementShader_invertedFresnelShaderDescription());
        // PriorityAdditive and PBR_AlbedoA8 are plain single registrations and follow the same
        // key-and-instance pairing as every line above.
        ShaderDescriptions.Instance.AddShaderDescription(PriorityAdditiveShaderDescription.ShaderGraph_Name,new PriorityAdditiveShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(PBR_AlbedoA8ShaderDescription.ShaderGraph_Name,new PBR_AlbedoA8ShaderDescription());
        ShaderDescriptions.Instance.AddShaderDescription(GlassNoRefractionShaderDescription.ShaderGraph_Name,new GlassNoRefractionShaderDescription());
        // VelletraLit and ToonLightBase are the last two registrations. They are not treated
        // differently for coming last, because Setup gives every line the same handling.
        ShaderDescriptions.Instance.AddShaderDescription(VelletraLitShaderDescription.ShaderGraph_Name,new VelletraLitShaderDescription());
        // When Setup returns normally, every AddShaderDescription call in the method has been made
        // once, in source order, each with a newly created description instance.
        ShaderDescriptions.Instance.AddShaderDescription(ToonLightBaseShaderDescription.ShaderGraph_Name,new ToonLightBaseShaderDescription());
    }
}
