/*
 * Moves the SQLite schema forward by adding four non-null columns to the Campaigns table, three
 * text and one real, and moves it back by dropping the same four. EF Core's migration runner calls
 * Up when applying this migration and Down when reverting it, so the two must stay exact mirrors
 * for a round trip to leave the table as it was. BuildTargetModel records the full model the
 * database matches once Up has run: campaigns tied to a required social channel, attachments and
 * posts tied to a required campaign, and a standalone settings table. Entity and property names
 * there are plain strings that must match the mapped columns exactly.
 */
using System;
using ChocalateTruffleDAL;
using ChocalateTruffleDAL.DAL;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Microsoft.EntityFrameworkCore.Storage;


#nullable disable

namespace ChocalateTruffleDAL.Migrations.SocialBotSqliteDBContextMigration
{
    /// <summary>
    /// The id in the Migration attribute is what the migrations history table stores. Sorting these
    /// ids decides the order in which migrations apply, so renaming the class changes neither.
    /// </summary>
    [DbContext(typeof(SocialBotSqliteDBContext))]
    [Migration("20230727061918_V1.1.9")]
    public class V119 : Migration
    {
        /// <summary>
        /// Each column is added NOT NULL with a default so that campaign rows already in the table
        /// receive a value. SQLite refuses to add a NOT NULL column without a non-null default.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Campaign rows that exist before this migration end up with the empty default here,
            // not a chosen model.
            migrationBuilder.AddColumn<string>(
                name: "GPTModel",
                table: "Campaigns",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            // Same pattern as GPTModel: required text, with the empty default filled into existing
            // rows.
            migrationBuilder.AddColumn<string>(
                name: "PictureSource",
                table: "Campaigns",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            // Also required text; older campaigns get the empty default.
            migrationBuilder.AddColumn<string>(
                name: "PostGenerationTitleSource",
                table: "Campaigns",
                type: "TEXT",
                nullable: false,
                defaultValue: "");

            // The column name keeps the spelling Temprature and must match the property mapped in
            // BuildTargetModel. Existing rows get 0f.
            migrationBuilder.AddColumn<float>(
                name: "Temprature",
                table: "Campaigns",
                type: "REAL",
                nullable: false,
                defaultValue: 0f);
        }

        /// <summary>
        /// Drops the four columns in the same order Up added them; any values stored in them are
        /// lost on revert.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "GPTModel",
                table: "Campaigns");

            migrationBuilder.DropColumn(
                name: "PictureSource",
                table: "Campaigns");

            migrationBuilder.DropColumn(
                name: "PostGenerationTitleSource",
                table: "Campaigns");

            migrationBuilder.DropColumn(
                name: "Temprature",
                table: "Campaigns");
        }

        /// <summary>
        /// Describes every entity as mapped after Up, by string names rather than CLR types. This
        /// keeps the description fixed even if the entity classes change later.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "7.0.5");

            modelBuilder.Entity("ChocalateTruffleDAL.Campaign", b =>
                {
                    // String primary key with no value generation, so the application must supply
                    // each campaign ID, up to 50 characters.
                    b.Property<string>("ID")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<int>("AutoGenerateIntervalInMinutes")
                        .HasColumnType("INTEGER");

                    b.Property<int>("AutoGeneratePostCount")
                        .HasColumnType("INTEGER");

                    // SQLite has no boolean type, so bool properties map to INTEGER columns
                    // holding 0 or 1.
                    b.Property<bool>("AutoGeneratePosts")
                        .HasColumnType("INTEGER");

                    b.Property<int>("AutoPostIntervalInMinutes")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AutoPostOnSocialMedia")
                        .HasColumnType("INTEGER");

                    // DateTime values are stored as TEXT. Nullable ones stay NULL until the
                    // matching event has happened.
                    b.Property<DateTime?>("CampaignExpiresOn")
                        .HasColumnType("TEXT");

                    // IsRequired makes the column NOT NULL. Properties without it, such as the
                    // nullable dates, accept NULL.
                    b.Property<string>("CampaignType")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("CreateOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(300)
                        .HasColumnType("TEXT");

                    b.Property<string>("GPTModel")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostCreatedOn")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostSentOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("PictureSource")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("PostGenerationTitleSource")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("PromotionalLinks")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<int>("RewriteArticleLengthInWords")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("RewriteTheArticle")
                        .HasColumnType("INTEGER");

                    // Foreign key named from the navigation SocialMediaTargetChannel plus the
                    // channel's key ChannelName. Its relationship is declared further down.
                    b.Property<string>("SocialMediaTargetChannelChannelName")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("StaleDays")
                        .HasColumnType("INTEGER");

                    // float maps to SQLite REAL.
                    b.Property<float>("Temprature")
                        .HasColumnType("REAL");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    // Nullable bool, so this column can hold NULL as well as 0 or 1.
                    b.Property<bool?>("UseUndetectable")
                        .HasColumnType("INTEGER");

                    b.HasKey("ID");

                    // Index on the channel foreign key speeds up finding a channel's campaigns,
                    // including during cascade deletes.
                    b.HasIndex("SocialMediaTargetChannelChannelName");

                    b.ToTable("Campaigns");
                });

            // Attachment belongs to a campaign through CampaignReferencedID, set up in the
            // relationship block below.
            modelBuilder.Entity("ChocalateTruffleDAL.DAL.Attachment", b =>
                {
                    b.Property<string>("ID")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<string>("CampaignReferencedID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    // In SQLite a TEXT column carries no length limit, so the database does not
                    // enforce maximum lengths like this one.
                    b.Property<string>("FileShortcut")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.HasIndex("CampaignReferencedID");

                    b.ToTable("Attachments");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.Post", b =>
                {
                    // Integer key generated on add, so SQLite assigns the id on insert. New posts
                    // should leave it unset.
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Required link to the owning campaign's string ID.
                    b.Property<string>("CampaignID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("CreatedOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("Keywords")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostedOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("PostURL")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    // The 65535 limit is model metadata only; the TEXT column itself accepts any
                    // length.
                    b.Property<string>("SocialPostContent")
                        .IsRequired()
                        .HasMaxLength(65535)
                        .HasColumnType("TEXT");

                    b.Property<string>("SocialPostImageLink")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("SourceDate")
                        .HasColumnType("TEXT");

                    b.Property<string>("SourceTitle")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.HasKey("id");

                    b.HasIndex("CampaignID");

                    b.ToTable("Posts");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.Setting", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("SettingName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("SettingValue")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.ToTable("Settings");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.SocialChannel", b =>
                {
                    // The channel name is the natural primary key. Campaigns refer to channels by
                    // this value, so changing a channel's name means changing its key.
                    b.Property<string>("ChannelName")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("APIKeysCommaSeparated")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("ArticleCreationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("KeywordGenerationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("OtherPlatformPostCommand")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("Platform")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("TitleCreationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.HasKey("ChannelName");

                    b.ToTable("SocialChannels");
                });

            // Relationships are declared after all entities so every referenced entity already
            // exists in the model.
            modelBuilder.Entity("ChocalateTruffleDAL.Campaign", b =>
                {
                    // Required cascade: deleting a channel deletes its campaigns, and those
                    // deletes cascade on to their posts and attachments. WithMany() has no
                    // argument, so the channel holds no collection of campaigns.
                    b.HasOne("ChocalateTruffleDAL.SocialChannel", "SocialMediaTargetChannel")
                        .WithMany()
                        .HasForeignKey("SocialMediaTargetChannelChannelName")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SocialMediaTargetChannel");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.DAL.Attachment", b =>
                {
                    // Each attachment must reference an existing campaign and is deleted with it.
                    // As with channels, the campaign has no attachments collection.
                    b.HasOne("ChocalateTruffleDAL.Campaign", "CampaignReferenced")
                        .WithMany()
                        .HasForeignKey("CampaignReferencedID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("CampaignReferenced");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.Post", b =>
                {
                    // Posts cascade with their campaign. Unlike attachments, the campaign can
                    // reach its posts through GeneratedPosts.
                    b.HasOne("ChocalateTruffleDAL.Campaign", "Campaign")
                        .WithMany("GeneratedPosts")
                        .HasForeignKey("CampaignID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Campaign");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.Campaign", b =>
                {
                    // Completes the inverse side of the post relationship, so loading a campaign
                    // can include its generated posts.
                    b.Navigation("GeneratedPosts");
                });
#pragma warning restore 612, 618
        }
    }
}
