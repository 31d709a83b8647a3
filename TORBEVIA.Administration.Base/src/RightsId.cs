/*
 * Numbers the access rights and tags most of them with a Description category string and a
 * localized display name from Resources. The first block counts up by one from 1. A second block
 * of MediaPlanner rights restarts at 10000, which keeps the two ranges apart. Some members lack
 * one or both attributes, so reflection that reads these attributes finds nothing for those
 * members.
 */
using System.ComponentModel;
using NetHelpers.Localized;
using TORBEVIA.Administration.Base.Properties;

namespace TORBEVIA.Administration.Base
{
    /// <summary>
    /// The enum is int-backed and has no [Flags], so each member is a single right number and not a
    /// combinable bit.
    /// </summary>
    public enum RightsId
    {
        /// <summary>
        /// The explicit 1 anchors the first block, and each later member without an initializer
        /// takes the previous value plus one: ACC_SPLIT is 2 and ACC_SET_PLAYER is 5. Zero is never
        /// assigned, so default(RightsId) matches no named right.
        /// </summary>
        [Description("Common"), LocalizedDisplayName("ACC_SETUP", typeof(Resources))]							ACC_SETUP = 1,
        [Description("Common"), LocalizedDisplayName("ACC_SPLIT", typeof(Resources))]							ACC_SPLIT,
        /// <summary>
        /// ACC_ACC_SETUP (3) has a display name but no Description, unlike its Common neighbours.
        /// </summary>
        [LocalizedDisplayName("ACC_ACC_SETUP", typeof(Resources))]											    ACC_ACC_SETUP,
        [Description("Common"), LocalizedDisplayName("ACC_SET_KBD", typeof(Resources))]							ACC_SET_KBD,
        [Description("Common"), LocalizedDisplayName("ACC_SET_PLAYER", typeof(Resources))]					    ACC_SET_PLAYER,
        /// <summary>
        /// This first F-Categories member is 6, while the other F-Categories rights sit at 24, 25
        /// and 28. A category is therefore not a contiguous range and has to be read from the
        /// attribute, not inferred from the number.
        /// </summary>
        [Description("F-Categories"), LocalizedDisplayName("ACC_BMK_ADD_DEL_BLOCKS", typeof(Resources))]	    ACC_BMK_ADD_DEL_BLOCKS,
        [Description("Common"), LocalizedDisplayName("ACC_IMP_FMT", typeof(Resources))]					            ACC_IMP_FMT,
        [Description("Common"), LocalizedDisplayName("ACC_CLEAR_SND", typeof(Resources))]					        ACC_CLEAR_SND,
        /// <summary>
        /// The Schedule rights begin here: ADD_DEL_BLOCKS, EDIT_BLOCKS and ADD_DEL_PH are 9, 10 and
        /// 11.
        /// </summary>
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_ADD_DEL_BLOCKS", typeof(Resources))]		        ACC_SCH_ADD_DEL_BLOCKS,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_EDIT_BLOCKS", typeof(Resources))]			        ACC_SCH_EDIT_BLOCKS,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_ADD_DEL_PH", typeof(Resources))]			        ACC_SCH_ADD_DEL_PH,
        /// <summary>
        /// The ACC_DB_* rights here (12 to 15) have display names but no Description category.
        /// </summary>
        [LocalizedDisplayName("ACC_DB_CREATE", typeof(Resources))]					        ACC_DB_CREATE,
        [LocalizedDisplayName("ACC_DB_DELETE", typeof(Resources))]					        ACC_DB_DELETE,
        [LocalizedDisplayName("ACC_DB_EDIT", typeof(Resources))]						        ACC_DB_EDIT,
        [LocalizedDisplayName("ACC_DB_PREVIEW", typeof(Resources))]				        ACC_DB_PREVIEW,
        [Description("Common"), LocalizedDisplayName("ACC_EDITOR_SAVE_PRESETS", typeof(Resources))]			    ACC_EDITOR_SAVE_PRESETS,
        [Description("Schedule"), LocalizedDisplayName("ACC_SEND_SCHEDULE", typeof(Resources))]                     ACC_SEND_SCHEDULE,
        [Description("Common"), LocalizedDisplayName("ACC_EDIT_JM", typeof(Resources))]						        ACC_EDIT_JM,
        /// <summary>
        /// The per-block-type Schedule rights, from music through untyped, run from 19 to 23. The
        /// Skeleton set below mirrors them at 33 to 37, an offset of 14.
        /// </summary>
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_MUSIC_BLOCK_ACCESS", typeof(Resources))]		    ACC_SCH_MUSIC_BLOCK_ACCESS,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_PROGRAM_BLOCK_ACCESS", typeof(Resources))]		    ACC_SCH_PROGRAM_BLOCK_ACCESS,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_COMMERCIAL_BLOCK_ACCESS", typeof(Resources))]	    ACC_SCH_COMMERCIAL_BLOCK_ACCESS,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_NEWS_BLOCK_ACCESS", typeof(Resources))]		        ACC_SCH_NEWS_BLOCK_ACCESS,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_UNTYPED_BLOCK_ACCESS", typeof(Resources))]	        ACC_SCH_UNTYPED_BLOCK_ACCESS,
        [Description("F-Categories"), LocalizedDisplayName("ACC_BMK_EDIT_PH", typeof(Resources))]				    ACC_BMK_EDIT_PH,
        [Description("F-Categories"), LocalizedDisplayName("ACC_BMK_ADD_DEL_PH", typeof(Resources))]			    ACC_BMK_ADD_DEL_PH,
        [Description("Common"), LocalizedDisplayName("ACC_EDIT_FILE_PROP", typeof(Resources))]				        ACC_EDIT_FILE_PROP,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_EDIT_PH", typeof(Resources))]				        ACC_SCH_EDIT_PH,
        [Description("F-Categories"), LocalizedDisplayName("ACC_BMK_EDIT_BLOCKS", typeof(Resources))]		        ACC_BMK_EDIT_BLOCKS,

        /// <summary>
        /// The Skeleton rights follow the Schedule pattern: add/delete blocks is 29, edit blocks
        /// 30, add/delete PH 31 and edit PH 32.
        /// </summary>
        [Description("Skeleton"), LocalizedDisplayName("ACC_SKL_ADD_DEL_BLOCKS", typeof(Resources))]			    ACC_SKL_ADD_DEL_BLOCKS,
        [Description("Skeleton"), LocalizedDisplayName("ACC_SKL_EDIT_BLOCKS", typeof(Resources))]			        ACC_SKL_EDIT_BLOCKS,
        [Description("Skeleton"), LocalizedDisplayName("ACC_SKL_ADD_DEL_PH", typeof(Resources))]				    ACC_SKL_ADD_DEL_PH,
        [Description("Skeleton"), LocalizedDisplayName("ACC_SKL_EDIT_PH", typeof(Resources))]				        ACC_SKL_EDIT_PH,
        [Description("Skeleton"), LocalizedDisplayName("ACC_SKL_MUSIC_BLOCK_ACCESS", typeof(Resources))]			ACC_SKL_MUSIC_BLOCK_ACCESS,
        [Description("Skeleton"), LocalizedDisplayName("ACC_SKL_PROGRAM_BLOCK_ACCESS", typeof(Resources))]		    ACC_SKL_PROGRAM_BLOCK_ACCESS,
        [Description("Skeleton"), LocalizedDisplayName("ACC_SKL_COMMERCIAL_BLOCK_ACCESS", typeof(Resources))]		ACC_SKL_COMMERCIAL_BLOCK_ACCESS,
        [Description("Skeleton"), LocalizedDisplayName("ACC_SKL_NEWS_BLOCK_ACCESS", typeof(Resources))]			    ACC_SKL_NEWS_BLOCK_ACCESS,
        [Description("Skeleton"), LocalizedDisplayName("ACC_SKL_UNTYPED_BLOCK_ACCESS", typeof(Resources))]			ACC_SKL_UNTYPED_BLOCK_ACCESS,
        /// <summary>
        /// ACC_DB_SUBCAT is 38 and, like the other ACC_DB_* members, has no Description.
        /// </summary>
        [LocalizedDisplayName("ACC_DB_SUBCAT", typeof(Resources))]						    ACC_DB_SUBCAT,
        /// <summary>
        /// The Schedule loading rights are LOADSKEL 39, LOADTEXT 40 and LOADBIN 41.
        /// </summary>
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_LOADSKEL", typeof(Resources))]				        ACC_SCH_LOADSKEL,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_LOADTEXT", typeof(Resources))]				        ACC_SCH_LOADTEXT,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_LOADBIN", typeof(Resources))]				        ACC_SCH_LOADBIN,
        [Description("Common"), LocalizedDisplayName("ACC_DDB_ADMIN", typeof(Resources))]					        ACC_DDB_ADMIN,
        [Description("Common"), LocalizedDisplayName("ACC_DDB_ADMIN", typeof(Resources))]					        ACC_SCH_SEL_SCHEDULE,
        [Description("Common"), LocalizedDisplayName("ACC_EDIT_PROFILES", typeof(Resources))]				        ACC_EDIT_PROFILES,
        /// <summary>
        /// ACC_DB_VISIBLE is 45 and has no Description.
        /// </summary>
        [LocalizedDisplayName("ACC_DB_VISIBLE", typeof(Resources))]				            ACC_DB_VISIBLE,
        [Description("Podcasts"), LocalizedDisplayName("ACC_PODCAST_EDIT_PRESET", typeof(Resources))]		        ACC_PODCAST_EDIT_PRESET,
        [Description("Podcasts"), LocalizedDisplayName("ACC_PODCAST_PUBLICATION", typeof(Resources))]		        ACC_PODCAST_PUBLICATION,
        /// <summary>
        /// The two XXX_ rights (48 and 49) carry display names only, with no Description category.
        /// </summary>
        [LocalizedDisplayName("XXX_ACC_SCHEDULE_GRIDS_VIEW", typeof(Resources))]	        XXX_ACC_SCHEDULE_GRIDS_VIEW,
        [LocalizedDisplayName("XXX_ACC_SCHEDULE_GRIDS_EDIT", typeof(Resources))]		    XXX_ACC_SCHEDULE_GRIDS_EDIT,
        /// <summary>
        /// Visas and Networks each have their own category: ACC_VISA_SET is 50, and the network
        /// grid view and edit rights are 51 and 52.
        /// </summary>
        [Description("Visas"), LocalizedDisplayName("ACC_VISA_SET", typeof(Resources))]						        ACC_VISA_SET,
        [Description("Networks"), LocalizedDisplayName("ACC_NETWORK_GRIDS_VIEW", typeof(Resources))]			    ACC_NETWORK_GRIDS_VIEW,
        [Description("Networks"), LocalizedDisplayName("ACC_NETWORK_GRIDS_EDIT", typeof(Resources))]			    ACC_NETWORK_GRIDS_EDIT,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_EDIT_CROSSFADE", typeof(Resources))]			    ACC_SCH_EDIT_CROSSFADE,
        [Description("Schedule"), LocalizedDisplayName("ACC_SCH_UPDATE_REGIONAL", typeof(Resources))]			    ACC_SCH_UPDATE_REGIONAL,
        [Description("Common"), LocalizedDisplayName("ACC_DDB_RUN", typeof(Resources))]						        ACC_DDB_RUN,
        [Description("Schedule"), LocalizedDisplayName("ACC_SETUP_GAP_FILLER", typeof(Resources))]			        ACC_SETUP_GAP_FILLER,
        /// <summary>
        /// ACC_PLAYER_CONTROL is 57, the last member of the first block that has a display name. It
        /// has no Description.
        /// </summary>
        [LocalizedDisplayName("ACC_PLAYER_CONTROL", typeof(Resources))]              ACC_PLAYER_CONTROL,
        /// <summary>
        /// Rights that the administration service (D3Administration) names and no resource holds: the two page rights and
        /// the custom grid date start on, every other right starts off (ControlAccess.SetNested).
        /// </summary>
        [Description("Common")]              AR_Pg_GetDeleteInsertCopyExportImport,
        /// <summary>
        /// This right is 59, one after the page right at 58. The grid custom-date right is 60.
        /// These members have a Description but no LocalizedDisplayName.
        /// </summary>
        [Description("Common")]              AR_Pg_GetDeleteInsertCopyExportImportMIS,
        [Description("Common")]              AR_Pg_GetGridViewSchedule_UseCustomDateOnGrid,
        /// <summary>
        /// ADM_ADMIN__ADMIN is 61, the highest value in the first block, so values 62 to 9999 are
        /// unused.
        /// </summary>
        [Description("Common")]              ADM_ADMIN__ADMIN,
        
        /// <summary>
        /// This member sets the second block at 10000 and has no attributes. It is still a named
        /// member, so enumerating the type also yields it.
        /// </summary>
        ACC_MP_MEDIAPLAN_BASE = 10000,
        /// <summary>
        /// Starting from the base keeps the MediaPlanner numbers fixed while the first block grows:
        /// this is 10001 and the rest count up from here. If the first block reached 10000, it
        /// would produce duplicate values, which C# accepts without error.
        /// </summary>
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_OWN_COVENANTEE", typeof(Resources))]    ACC_MP_EDIT_OWN_COVENANTEE = ACC_MP_MEDIAPLAN_BASE + 1,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_OTHER_COVENANTEE", typeof(Resources))]  ACC_MP_EDIT_OTHER_COVENANTEE,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_LOOK_OTHER_COVENANTEE", typeof(Resources))]  ACC_MP_LOOK_OTHER_COVENANTEE,
        /// <summary>
        /// EDIT_MANAGER_LIST is 10004, and OWN_MP, LOOK_OTHER_MP and EDIT_OTHER_MP follow at 10005
        /// to 10007.
        /// </summary>
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_MANAGER_LIST", typeof(Resources))]      ACC_MP_EDIT_MANAGER_LIST,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_OWN_MP", typeof(Resources))]             ACC_MP_EDIT_OWN_MP,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_LOOK_OTHER_MP", typeof(Resources))]           ACC_MP_LOOK_OTHER_MP,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_OTHER_MP", typeof(Resources))]           ACC_MP_EDIT_OTHER_MP,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_TRAFMAN_LAYOUT", typeof(Resources))]     ACC_MP_EDIT_TRAFMAN_LAYOUT,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_GRID_MODE", typeof(Resources))]               ACC_MP_GRID_MODE,
        /// <summary>
        /// ACC_MP_EDIT_MP_STATUS is 10010. The per-status rights at the end of the enum use the
        /// EditMpStatus category instead of MediaPlanner.
        /// </summary>
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_MP_STATUS", typeof(Resources))]          ACC_MP_EDIT_MP_STATUS,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_CLOSE_DAY", typeof(Resources))]               ACC_MP_CLOSE_DAY,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_COVENANTEE_OWNER", typeof(Resources))]   ACC_MP_EDIT_COVENANTEE_OWNER,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_LINK_MP_2_FREQ", typeof(Resources))]          ACC_MP_LINK_MP_2_FREQ,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_TARIF_GRID", typeof(Resources))]         ACC_MP_EDIT_TARIF_GRID,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_PROPERTIES", typeof(Resources))]         ACC_MP_EDIT_PROPERTIES,
        /// <summary>
        /// The billing and report rights are bill form 10016, payments list 10017, air report 10018
        /// and general report 10019.
        /// </summary>
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_GENERATE_BILL_FORM", typeof(Resources))]       ACC_MP_GENERATE_BILL_FORM,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_EDIT_PAYMENTS_LIST", typeof(Resources))]       ACC_MP_EDIT_PAYMENTS_LIST,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_GENERATE_AIR_REPORT", typeof(Resources))]      ACC_MP_GENERATE_AIR_REPORT,    
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_GENERATE_REPORT", typeof(Resources))]      ACC_MP_GENERATE_REPORT,

        /// <summary>
        /// The blank line above does not change the numbering: VIEW_USER_LOG continues at 10020 and
        /// OPEN_DAY is 10021.
        /// </summary>
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_VIEW_USER_LOG", typeof(Resources))]          ACC_MP_VIEW_USER_LOG,
        [Description("MediaPlanner"), LocalizedDisplayName("ACC_MP_OPEN_DAY", typeof(Resources))]               ACC_MP_OPEN_DAY,
        /// <summary>
        /// STATUS_NEW (10022) and STATUS_AGREED (10023) have display names but no Description, so
        /// they fall outside the EditMpStatus category.
        /// </summary>
        [LocalizedDisplayName("ACC_MP_STATUS_NEW", typeof(Resources))]             ACC_MP_STATUS_NEW,
        [LocalizedDisplayName("ACC_MP_STATUS_AGREED", typeof(Resources))]          ACC_MP_STATUS_AGREED,
        /// <summary>
        /// The EditMpStatus members run from RESERVED at 10024 through APPROVED, ON_AIR and CLOSED
        /// to BLOCKED at 10028, the highest value in the enum.
        /// </summary>
        [Description("EditMpStatus"), LocalizedDisplayName("ACC_MP_STATUS_RESERVED", typeof(Resources))]        ACC_MP_STATUS_RESERVED, 
        [Description("EditMpStatus"), LocalizedDisplayName("ACC_MP_STATUS_APPROVED", typeof(Resources))]        ACC_MP_STATUS_APPROVED, 
        [Description("EditMpStatus"), LocalizedDisplayName("ACC_MP_STATUS_ON_AIR", typeof(Resources))]          ACC_MP_STATUS_ON_AIR, 
        [Description("EditMpStatus"), LocalizedDisplayName("ACC_MP_STATUS_CLOSED", typeof(Resources))]          ACC_MP_STATUS_CLOSED, 
        [Description("EditMpStatus"), LocalizedDisplayName("ACC_MP_STATUS_AGREED", typeof(Resources))]          ACC_MP_STATUS_BLOCKED, 
    }
}
