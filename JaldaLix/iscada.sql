-- Database of the runtime's logging (values 类型 1, events 2, alarms 3); the default connection string is
-- Server=localhost;Database=iscada;User ID=iscada;Password=iscada;CharSet=utf8mb4
SET NAMES utf8mb4;
CREATE DATABASE IF NOT EXISTS iscada CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'iscada'@'localhost' IDENTIFIED BY 'iscada';
GRANT ALL PRIVILEGES ON iscada.* TO 'iscada'@'localhost';
CREATE TABLE IF NOT EXISTS iscada.iscada (
  名称 VARCHAR(255),
  参数值 VARCHAR(50),
  时间 VARCHAR(50),
  内容 VARCHAR(255),
  描述 VARCHAR(255),
  类型 VARCHAR(50)
) CHARACTER SET utf8mb4;
